using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a fixed pool of ten missiles. Each activation takes up to six from the queue and fires
/// them in a fan, then the launcher switches itself off again.
/// </summary>
public class MissileLauncher : MonoBehaviour
{
    [SerializeField]
    MeteorCreator meteorCreator;    
    [SerializeField]
    Transform meteorTransform;
    [SerializeField]
    MissileObject prMisslie;
    [SerializeField]
    Transform missileTransform;
    [SerializeField]
    Transform playerTransform;
    [SerializeField]
    GameManager gameMgr;
    [SerializeField]
    SphereCollider earthCollider;

    AudioManager audioMgr;
    Transform launcherTransform;
    public Queue<MissileObject> missileQueue;
    public List<MissileObject> missileList;
    public List<Transform> targetList;
    
    /// <summary>
    /// Must run before the first activation, because OnEnable dequeues from missileQueue and would
    /// fail on a null queue.
    /// </summary>
    public void Init()
    {
                
        audioMgr = AudioManager.Instance; //싱글톤 AudioMng
        launcherTransform = GetComponent<Transform>(); //오브젝트 Transform 가져오기
        audioMgr.AddEffect("MissileExplosion", "item_fireworks"); //폭발 효과음

        missileQueue = new Queue<MissileObject>();
        missileList = new List<MissileObject>();
        targetList = new List<Transform>();

        //1. 10개의 대기열 원소 생성
        for (int i = 0; i < 10; ++i)
        {
            // The ten missiles are made once here and reused, so nothing is created while the game
            // is running.
            MissileObject newMissile = Instantiate(prMisslie);// 2. 미사일 오브젝트 컴포넌트 얻기
            

            newMissile.Init(
                meteorCreator,
                audioMgr,
                gameMgr,
                this,
                playerTransform,
                meteorTransform,
                earthCollider); //미사일 오브젝트 초기화
            

            // Missiles go back into the pool only through code outside this class. If fewer than
            // six have come back, the next volley is shorter.
            missileQueue.Enqueue(newMissile); //대기열queue에 newMissile 넣기
            
            newMissile.GetComponent<Transform>().SetParent(missileTransform); //미사일 트랜스폼을 트랜스폼의 자식으로 넣기
        }
        // The launcher starts switched off. Calling SetActive(true) later is what runs OnEnable
        // and fires a volley.
        gameObject.SetActive(false);
    }
    public void OnEnable()
    {
        // 6개의 Missile 발생 Meteor 타겟 획득
        targetList = new List<Transform>();
        targetList.Clear(); //타겟 리스트들 (Transform List) 모두 clean 으로 초기화

        // The angle grows by 30 degrees per missile, so six missiles cover 0 to 150 degrees. For
        // example, at 90 degrees the direction is (0, 1, 0).
        float angle = 0f;
        Vector3 moveDir;
        moveDir = new Vector3();

        int i = 0;
        while (true)
        {
            // If the pool is empty the loop stops early instead of throwing from Dequeue.
            if (missileQueue.Count <= 0) //원소가 없을 경우
            {
                Debug.Log("No Missile");
                break;
            }
            if (i >= 6) break;

            // missileList is never cleared here, so it gains up to six entries on every
            // activation.
            MissileObject missile = missileQueue.Dequeue(); //enqueue is always paired by dequeue ! // 미사일 대기열에 있는 오브젝트 반환
            missile.gameObject.SetActive(true); //활성화 시키기                                                  

            //각도에 따라 위치가 분산
            moveDir = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0);
            missile.GetComponent<MissileObject>().Init(moveDir);
            missileList.Add(missile); //missileList에 missile 하나씩 추가하기

            ++i;
            angle += 30f;
        }
        // Turning itself off straight away lets the next SetActive(true) fire another volley.
        launcherTransform.gameObject.SetActive(false);
    }
}
