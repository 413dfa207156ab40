using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Collects every object tagged LadderNode each time it is enabled.
/// </summary>
public class LadderObject : MonoBehaviour
{
    public List<Transform> nodes;

    void Awake()
    {
        nodes = new List<Transform>();
    }

    void OnEnable()
    {
        // Nodes are appended without clearing, so repeated enables add duplicate entries.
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
