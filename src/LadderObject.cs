/*
 * Gathers the transforms of all active scene objects tagged "LadderNode" into nodes each time the
 * component is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
public class LadderObject : MonoBehaviour
{
    public List<Transform> nodes;

    /// <summary>
    /// Awake runs before the first OnEnable, so the list exists when OnEnable fills it.
    /// </summary>
    void Awake()
    {
        nodes = new List<Transform>();
    }

    void OnEnable()
    {
        // Cleared first, so repeated enables do not add duplicate entries.
        nodes.Clear();
        GameObject[] go = GameObject.FindGameObjectsWithTag("LadderNode");
        for (int i = 0; i < go.Length; i++)
        {
            nodes.Add(go[i].GetComponent<Transform>());
        }
    }

    void OnDestroy()
    {
        nodes.Clear();
    }
}
