/*
 * Builds 500 inactive meteors of randomly chosen colours in Awake and keeps them in a queue.
 * CreateMeteorObject takes the next one and, unless a white or red limit held in the GameManager
 * is already reached, activates it at the given speed, position and size. Active meteors are
 * recorded in meteorList and moved under meteorTransform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MeteorCreator : MonoBehaviour
{
    public List<GameObject> meteorResources;
    public Queue<MeteorObject> meteorPool;
    public List<MeteorObject> meteorList;
    public List<MeteorObject> stuckList;
    public GameManager gameMgr;
    public UIManager uiMgr;
    public AudioManager audioMgr;
    public Transform backgroundTransform;
    public Transform meteorTransform;
    public EarthObject earthObject;
    public PlayerController playerController;
    private Transform creatorTransform;

    private void Awake()
    {
        audioMgr = AudioManager.Instance;

        meteorResources = new List<GameObject>();
        // Prefabs are indexed by the MeteorType value in CreateMeteor, so this list needs a prefab
        // at each type's position.
        meteorResources.AddRange(Resources.LoadAll<GameObject>("Model/Meteor"));
        meteorPool = new Queue<MeteorObject>();
        meteorList = new List<MeteorObject>();
        stuckList = new List<MeteorObject>();
        creatorTransform = GetComponent<Transform>();

        // 모든 메테오 객체를 지연로딩 없이 미리 생성함
        for (int i = 0; i < 500; ++i)
        {
            // A roll from 0 to 29 gives white for 0–1 (2 in 30), blue for 2–17 (16 in 30), green
            // for 18–27 (10 in 30) and red for 28–29 (2 in 30).
            int pro = Random.Range(0, 30);
            MeteorType type;
            if (pro < 2)
            {
                type = MeteorType.eWhite;
            }
            else if (pro < 2 + 16)
            {
                type = MeteorType.eBlue;
            }
            else if (pro < 2 + 16 + 10)
            {
                type = MeteorType.eGreen;
            }
            else
            {
                type = MeteorType.eRed;
            }
            CreateMeteor(type);
        }
    }

    public void CreateMeteor(MeteorType _type)
    {
        GameObject prMeteor = GameObject.Instantiate(meteorResources[(int)_type]);
        MeteorObject meteor = prMeteor.AddComponent<MeteorObject>();
        // The solid collider starts disabled and 20% smaller; the meteor receives it through Init
        // to switch it on later.
        SphereCollider col = prMeteor.AddComponent<SphereCollider>();
        col.enabled = false;
        col.radius *= 0.8f;
        // A second collider, set as a trigger, is also passed to the meteor for its own use.
        SphereCollider autoAimCollider = prMeteor.AddComponent<SphereCollider>();
        autoAimCollider.isTrigger = true;
        meteor.Init(gameMgr, uiMgr, audioMgr, this, earthObject, playerController, backgroundTransform);
        meteor.Init(_type, col, autoAimCollider);

        prMeteor.GetComponent<Transform>().SetParent(creatorTransform, true);
        prMeteor.SetActive(false);
        meteorPool.Enqueue(meteor);
    }

    public bool CreateMeteorObject(float _speed, Vector3 _spawnPos, float _size)
    {
        if (meteorPool.Count > 0)
        {
            MeteorObject meteorObject = meteorPool.Dequeue();
            if (meteorObject.meteorType == MeteorType.eWhite)
            {
                // When white meteors are at their limit, this one goes to the back of the queue
                // and the call returns false; nothing spawns.
                if (gameMgr.whiteMeteorCount >= gameMgr.maxWhiteMeteor)
                {
                    meteorPool.Enqueue(meteorObject);
                    return false;
                }
                else
                    gameMgr.whiteMeteorCount++;
            }
            else if (meteorObject.meteorType == MeteorType.eRed)
            {
                if (gameMgr.redMeteorCount >= gameMgr.maxRedMeteor)
                {
                    meteorPool.Enqueue(meteorObject);
                    return false;
                }
                else
                    gameMgr.redMeteorCount++;
            }

            meteorObject.Activate(_speed, _spawnPos, _size);
            meteorList.Add(meteorObject);
            meteorObject.GetComponent<Transform>().SetParent(meteorTransform);

        }
        // An empty pool spawns nothing, yet this still returns true.
        return true;
    }
}
