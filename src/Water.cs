/*
 * Tracks up to 20 expanding waves for the water shader. Each frame, every moving wave's progress w
 * is set to one hundredth of its timer and uploaded to the matching shader property,
 * _CollisionVectors0 through _CollisionVectors19.
 */
using UnityEngine;

public class Water : MonoBehaviour
{
    public int waveCounter;

    public bool[] wavesIsMoving;
    public float[] waveTimers;
    public Vector4[] collisionVectors;

    Material waterMaterial;

    private void Awake()
    {
        waveCounter = 0;

        wavesIsMoving = new bool[20];
        waveTimers = new float[20];
        collisionVectors = new Vector4[20];

        for (int i = 0; i < collisionVectors.Length; i++)
            collisionVectors[i] = new Vector4(0, 0, 0, 0);

        // Reading .material gives this renderer its own material instance, so the uploaded vectors
        // affect only this water.
        waterMaterial = gameObject.GetComponent<MeshRenderer>().material;
    }

    private void Update()
    {
        for (int i = 0; i < wavesIsMoving.Length; i++)
        {
            if(wavesIsMoving[i])
            {
                collisionVectors[i].w = waveTimers[i] * 0.01f;
                waterMaterial.SetVector("_CollisionVectors" + i, collisionVectors[i]);

                // w reaches 1 after about 100 seconds; the slot is then cleared so it can be
                // reused.
                if (collisionVectors[i].w >= 1.0f)
                {
                    wavesIsMoving[i] = false;
                    collisionVectors[i].w = 0;
                    waveTimers[i] = 0;
                }

                waveTimers[i] += Time.deltaTime;
            }
        }
    }
}
