using System.Collections;
using UnityEngine;

using AlraVex;
using Jalbelio.Base;

// Attach this script to the scene that contains the tree management
public class TreeLauncher : MHBehaviour
{
    public TreeViewModel tree;
    public float delay = 0.2f;

    void Start()
    {
        // Keeps the base Start behaviour.
        base.Start();
        StartCoroutine(DelayStart());
    }

    IEnumerator DelayStart()
    {
        // WaitForSeconds uses scaled time, so Init runs after delay seconds (0.2 by default) and
        // never while timeScale is 0.
        yield return new WaitForSeconds(delay);
        tree.Init();
    }
}
