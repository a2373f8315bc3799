/*
 * Keeps a pool of enemy objects in three lists: readyList holds pre-made objects with zero speed,
 * badList holds the active ones, and deadList holds the ones whose script reports dead. preSpawn
 * fills readyList. Spawn moves the front ready object into play with a random speed and direction,
 * unless the new object would outrun a slow one or there are already active objects near the edge
 * it enters from. Each frame, the background's horizontal delta is passed to the active objects
 * when it changes, and dead ones are moved out. Init creates the lists, which Update and the
 * public methods all use.
 */
using UnityEngine;
using System.Collections.Generic;

public class badboons : MonoBehaviour
{
    /// <summary>
    /// badList and scriptList are index-parallel: entry n of scriptList is the badboon component of
    /// entry n of badList, so every add and remove changes both.
    /// </summary>
    List<GameObject> badList;
    List<GameObject> readyList;
    List<GameObject> deadList;
    List<badboon> scriptList;
    int badboonY;
    backgroundscript back;
    /// <summary>
    /// The last background delta that was passed on, so SetBackDX is called only when the delta
    /// changes; it starts at 0.
    /// </summary>
    int oldBackDX;
    int nextBadboon;

    // Use this for initialization
    void Start()
    {
        GameObject b = GameObject.Find("background script holder");
        back = b.GetComponentInChildren<backgroundscript>();
    }

    public void Init()
    {
        badList = new List<GameObject>();
        readyList = new List<GameObject>();
        deadList = new List<GameObject>();
        scriptList = new List<badboon>();
        badboonY = Settings.GetInstance().GetBadboonY();
    }

    // Update is called once per frame
    void Update()
    {
        ProcessBadboons();
    }

    public void Pause()
    {
        lock (badList)
        {
            // The loop is bounded by badList.Count but indexes scriptList, so it relies on the two
            // lists staying the same length.
            for (int n = 0; n < badList.Count; n++)
            {
                scriptList[n].Pause();
            }
        }
    }

    public void Resume()
    {
        lock (badList)
        {
            for (int n = 0; n < badList.Count; n++)
            {
                scriptList[n].Resume();
            }
        }
    }

    public void RemoveAll()
    {
        // Removing from the front until each list is empty destroys every pooled object;
        // scriptList entries are dropped together with their badList entries.
        while (badList.Count > 0)
        {
            Destroy(badList[0]);
            badList.RemoveAt(0);
            scriptList.RemoveAt(0);
        }
        while (readyList.Count > 0)
        {
            Destroy(readyList[0]);
            readyList.RemoveAt(0);
        }
        while (deadList.Count > 0)
        {
            Destroy(deadList[0]);
            deadList.RemoveAt(0);
        }
    }

    void ProcessBadboons()
    {
        int n;
        int backDX;

        n = 0;
        backDX = back.GetDeltaX();
        lock (badList)
        {
            // n advances only when the entry stays, because RemoveAt shifts the next entry into
            // slot n.
            while (n < badList.Count)
            {
                if (backDX != oldBackDX)
                {
                    scriptList[n].SetBackDX(backDX);
                }
                // Dead objects are moved to deadList instead of being destroyed, and they remain
                // there until RemoveAll.
                if (scriptList[n].IsDead())
                {
                    deadList.Add(badList[n]);
                    badList.RemoveAt(n);
                    scriptList.RemoveAt(n);
                }
                else
                {
                    n++;
                }
            }
        }
        // The stored delta is updated after the loop so that every active entry is compared
        // against the same old value this frame.
        if (backDX != oldBackDX)
        {
            oldBackDX = backDX;
        }
    }

    public bool AnyInRange(bool maxxGoingRight)
    {
        int n = 0;
        lock (badList)
        {
            for (n = 0; n < scriptList.Count; n++)
            {
                if (scriptList[n].InRange(maxxGoingRight))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool AnyGotMaxx()
    {
        for (int n = 0; n < scriptList.Count; n++)
        {
            if (scriptList[n].HasGotMax())
            {
                return true;
            }
        }
        return false;
    }

    public void preSpawn(int num)
    {
        Vector3 location;
        GameObject g;

        lock (badList)
        {
            for (int n = 0; n < num; n++)
            {
                // With even odds, this places a left prefab at x 1200 or a right prefab at x
                // -1200, at the height from Settings; speed 0 holds it still until Spawn wakes it.
                if (Random.value < 0.5)
                {
                    location = new Vector3(1200.0f, badboonY, 0);
                    g = (GameObject)Instantiate(Resources.Load("BadboonLeftPrefab"), location, Quaternion.identity);
                    g.GetComponentInChildren<badboon>().speed = 0;
                    readyList.Add(g);
                }
                else
                {
                    location = new Vector3(-1200.0f, badboonY, 0);
                    g = (GameObject)Instantiate(Resources.Load("BadboonRightPrefab"), location, Quaternion.identity);
                    g.GetComponentInChildren<badboon>().speed = 0;
                    readyList.Add(g);
                }
            }
        }
    }

    public bool Spawn(int minSpeed, int maxSpeed)
    {
        // Speed is uniform between the two bounds; for example, 100 and 300 with Random.value 0.25
        // gives 150.
        float speed = minSpeed + Random.value * (maxSpeed - minSpeed);
        float minSpeedOnScreen = 9999999;

        lock (badList)
        {
            int n;

            for (n = 0; n < badList.Count; n++)
            {
                if (Mathf.Abs(scriptList[n].speed) < minSpeedOnScreen)
                {
                    minSpeedOnScreen = Mathf.Abs(scriptList[n].speed);
                }
            }
            // Spawning is refused when the new speed is more than 120 above the slowest active
            // speed, for example 300 against 150; with no active objects the minimum stays
            // 9999999, so this check never refuses.
            if (speed - 120 > minSpeedOnScreen)   // wait a bit to spawn
            {
                return false;
            }
            // The side is chosen by the front ready object's position: positive x, from the left
            // prefab, gets a negative speed.
            if (readyList[0].transform.position.x > 0)
            {
                // Because rightmost starts at 0, only active objects right of 0 can block
                // spawning, and they block it once one is past 800.
                int rightmost = 0;

                for (n = 0; n < badList.Count; n++)
                {
                    if (scriptList[n].GetX() > rightmost)
                    {
                        rightmost = scriptList[n].GetX();
                    }
                }
                if (rightmost > 800)
                {
                    // don't add another Badboon if we're almost out of world
                    return false;
                }

                badboon b;

                b = readyList[0].GetComponentInChildren<badboon>();
                b.speed = -speed;
                b.SetBackDX(back.GetDeltaX());
                b.Wake();
                badList.Add(readyList[0]);
                scriptList.Add(b);
                readyList.RemoveAt(0);
            }
            else
            {
                // This mirrors the right side: leftmost starts at 0, and any active object below
                // -800 blocks the spawn.
                int leftmost = 0;

                for (n = 0; n < badList.Count; n++)
                {
                    if (scriptList[n].GetX() < leftmost)
                    {
                        leftmost = scriptList[n].GetX();
                    }
                }
                if (leftmost < -800)
                {
                    // don't add another Badboon if we're almost out of world
                    return false;
                }

                badboon b;

                b = readyList[0].GetComponentInChildren<badboon>();
                b.speed = speed;
                b.SetBackDX(back.GetDeltaX());
                b.Wake();
                badList.Add(readyList[0]);
                scriptList.Add(b);
                readyList.RemoveAt(0);
            }
        }
        return true;
    }

    public int GetCount()
    {
        return badList.Count;
    }

    public void SpeedAllUp()
    {
        lock (badList)
        {
            for (int n = 0; n < badList.Count; n++)
            {
                // Every active speed is multiplied by ten, for example -150 becomes -1500; the
                // component is looked up again rather than taken from scriptList.
                badList[n].GetComponentInChildren<badboon>().speed *= 10;
            }
        }
    }
}
