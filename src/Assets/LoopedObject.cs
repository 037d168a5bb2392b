/*
 * Makes the world look as if it repeats in every direction. Start fills dupes with a cube of
 * copies, each offset by whole multiples of spaceSize. LateUpdate moves every copy back to its
 * offset from the original after each frame's motion. FixedUpdate either wraps the rigidbody back
 * into the central cell or scales the start position as spaceSize grows. OnDestroy removes the
 * copies with the original.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoopedObject : MonoBehaviour
{
    public Rigidbody body = null;
    public Renderer rend = null;
    public MeshFilter filt = null;
    /// <summary>
    /// Filled in x, then y, then z order, with the original itself at the centre. LateUpdate relies
    /// on that order to find the copy for each offset, which expects nDupes to be odd.
    /// </summary>
    public List<GameObject> dupes;

    Vector3 initialPos = Vector3.zero;
    /// <summary>
    /// spaceSize as read in Start, used by inflationPos as the size that initialPos belongs to.
    /// </summary>
    Vector3 initialWorldSize = Vector3.zero;

    public bool usePrefab = true;
    public bool loopPos = true;
    public bool inflationPos = false;

    // Start is called before the first frame update
    void Start()
    {
        initialPos = transform.position;
        initialWorldSize = GameManager.man.spaceSize;
        int n = nDupes;
        // Integer division gives the offset range; for nDupes of 5, each axis runs from -2 to 2,
        // which makes 125 entries.
        for (int x = -n / 2; x <= n / 2; x++)
        {
            for (int y = -n / 2; y <= n / 2; y++)
            {
                for (int z = -n / 2; z <= n / 2; z++)
                {
                    if (x == 0 && y == 0 && z == 0) // Central one
                    {
                        // The original takes the centre slot so that the indices of all the copies
                        // line up.
                        dupes.Add(gameObject);
                    }
                    else
                    {
                        GameObject clone = null;
                        if (usePrefab)
                        {
                            clone = Instantiate(GameManager.man.modelDupePrefab);
                        }
                        else
                        {
                            // A full copy would carry this script too, so it is removed from the
                            // clone at once. That leaves the clone as a plain copy with no
                            // LoopedObject of its own.
                            clone = Instantiate(gameObject);
                            LoopedObject lo = clone.GetComponent<LoopedObject>();
                            lo.dupes.Clear();
                            DestroyImmediate(lo);
                        }

                        clone.transform.parent = GameManager.man.transform;

                        // Gives the copy the same material and mesh on its first renderer and mesh
                        // filter; this expects filt to be set whenever rend is.
                        if (rend != null)
                        {
                            Renderer rr = clone.GetComponentInChildren<Renderer>();
                            MeshFilter mf = clone.GetComponentInChildren<MeshFilter>();
                            rr.material = rend.material;
                            mf.sharedMesh = filt.sharedMesh;
                        }

                        Vector3 newPos;
                        if (usePrefab)
                        {
                            // With the prefab, copies follow rend's transform rather than this
                            // object's.
                            clone.transform.localScale = rend.transform.localScale;
                            newPos = rend.transform.position + new Vector3(x * GameManager.man.spaceSize.x,
                                                      y * GameManager.man.spaceSize.y,
                                                      z * GameManager.man.spaceSize.z);
                        }
                        else
                        {
                            clone.transform.localScale = transform.localScale;
                            newPos = transform.position + new Vector3(x * GameManager.man.spaceSize.x,
                                                                      y * GameManager.man.spaceSize.y,
                                                                      z * GameManager.man.spaceSize.z);
                        }

                        clone.transform.position = newPos;

                        dupes.Add(clone);
                    }
                }
            }
        }
    }

    public int nDupes = 5;

    private void FixedUpdate()
    {
        if (body != null && loopPos)
        {
            Vector3 pos = body.transform.position;
        
            // With spaceSize.x at 250, an x of 130 lies past 125 and becomes -120. Each step moves
            // the body by at most one cell on each axis.
            if (pos.x < - GameManager.man.spaceSize.x * 0.5f) pos.x += GameManager.man.spaceSize.x;
            if (pos.x >   GameManager.man.spaceSize.x * 0.5f) pos.x -= GameManager.man.spaceSize.x;

            if (pos.y < - GameManager.man.spaceSize.y * 0.5f) pos.y += GameManager.man.spaceSize.y;
            if (pos.y > GameManager.man.spaceSize.y * 0.5f) pos.y -=   GameManager.man.spaceSize.y;

            if (pos.z < - GameManager.man.spaceSize.z * 0.5f) pos.z +=   GameManager.man.spaceSize.z;
            if (pos.z >   GameManager.man.spaceSize.z * 0.5f) pos.z -=   GameManager.man.spaceSize.z;

            body.transform.position = pos;
        }

        if (inflationPos)
        {
            Vector3 pos = initialPos;

            // If initialPos.x is 50 and the world grows from 250 to 300, x becomes 60, so the
            // object keeps the same place relative to the world's size.
            pos.x = pos.x * (GameManager.man.spaceSize.x / initialWorldSize.x);
            pos.y = pos.y * (GameManager.man.spaceSize.y / initialWorldSize.y);
            pos.z = pos.z * (GameManager.man.spaceSize.z / initialWorldSize.z);

            transform.position = pos;
        }
    }

    private void LateUpdate()
    {
        int n = nDupes;
        for (int x = -n / 2; x <= n / 2; x++)
        {
            for (int y = -n / 2; y <= n / 2; y++)
            {
                for (int z = -n / 2; z <= n / 2; z++)
                {
                    if (x == 0 && y == 0 && z == 0) continue; // Central one

                    // For nDupes of 5, the offset (1, -2, 0) maps to 3*25 + 0*5 + 2, which is
                    // index 77, matching the order in which Start added it.
                    GameObject clone = dupes[(x+n/2)*n*n + (y+n/2)*n + (z+n/2)];
                    // Skips any copy already destroyed elsewhere.
                    if (clone == null) continue;

                    Vector3 newPos = Vector3.zero;

                    if (usePrefab)
                    {
                        newPos = rend.transform.position + new Vector3(x * GameManager.man.spaceSize.x,
                                                  y * GameManager.man.spaceSize.y,
                                                  z * GameManager.man.spaceSize.z);

                        clone.transform.localScale = rend.transform.localScale;
                        clone.transform.rotation = rend.transform.rotation;
                    }
                    else
                    {
                        newPos = transform.position + new Vector3(x * GameManager.man.spaceSize.x,
                                                                      y * GameManager.man.spaceSize.y,
                                                                      z * GameManager.man.spaceSize.z);

                        clone.transform.localScale = transform.localScale;
                        clone.transform.rotation = transform.rotation;
                    }

                    clone.transform.position = newPos;
                }
            }
        }
    }

    private void OnDestroy()
    {
        foreach (GameObject dupe in dupes)
        {
            // The original is already on its way out, so only the copies are destroyed here.
            if (dupe != gameObject)
            {
                Destroy(dupe);
            }
        }

        dupes.Clear();
    }
}
