using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
  Meteor Missile background Scene 에서 

    돌 관련 Class
    프리팹 StoneObject 생성
*/
public class StoneLauncher : MonoBehaviour
{
    /// <summary>
    /// Keeps a pool of six stones. Once the launcher is switched on, it fires one stone every 2
    /// seconds after an initial 3-second delay.
    /// </summary>
    public GameManager gameMgr;
    public StoneObject prStoneObject;
    public Transform earthTransform;
    public Transform playerTransform;
    public Transform meteorTransform;
    public Transform stoneTransform;

    public Queue<StoneObject> stoneQueue; //돌 종류 Queue
    public List<StoneObject> stoneList;

    AudioManager audioMgr;

    private void Awake()
    {
        // The launcher subscribes before it switches itself off, so game-over and one-more events
        // still reach it while it is inactive.
        gameMgr.onGameOver += OnGameOver;
        gameMgr.uiMgr.onOneMore += OnOneMore; 

        audioMgr = AudioManager.Instance;
        stoneQueue = new Queue<StoneObject>();  //리스트로 돌 object 프리팹을 작성해두었다가, launch 될 때 

        stoneList = new List<StoneObject>();

        // The pool has six stones. When all six are in flight, firing waits until a stone is put
        // back in the queue.
        for (int i = 0; i < 6; ++i)
        {
            StoneObject newStone = Instantiate(prStoneObject); // 돌 object 프리팹을 인스턴스화 
            newStone.gameObject.SetActive(false);

             newStone.Init(earthTransform, playerTransform, this);

            stoneQueue.Enqueue(newStone); //돌 object 를 stoneQueue 에 삽입 . 
 
            newStone.GetComponent<Transform>().SetParent(stoneTransform); //돌 object 는 stoneTransform의 자식 
        }
        // Switching off here means the first SetActive(true) is what starts ShotStone through
        // OnEnable.
        gameObject.SetActive(false);
    }

    private void OnEnable() //setActive (true) 일 때 자동 실행되는 Unity 기본제공 함수
    {
 
        StartCoroutine("ShotStone"); //StoneLauncher 의 코루틴 실행 
    }

    /// <summary>
    /// Runs until it is stopped by name. Any change to the method name must also be made in the
    /// StartCoroutine and StopCoroutine calls.
    /// </summary>
    IEnumerator ShotStone() // 돌 계속 발사하는 Coroutine 함수 
    {
        yield return new WaitForSeconds(3f); //3초 쉬고,
        // One WaitForSeconds is made and reused, so each loop does not allocate a new one.
        WaitForSeconds waitSec = new WaitForSeconds(2f); //감소한 대기시간 2초 
        

        while (true) //작동 true 
        {
            //stoneQueue : 프리팹 stoneobject 를 일단 Queue 에 enque 한 것 
            if (stoneQueue.Count <= 0)
            {
                // While the pool is empty the coroutine checks again every 2 seconds, so a
                // returned stone may wait up to that long before it is fired.
                yield return waitSec;
                
                continue;
            }

            StoneObject stone = stoneQueue.Dequeue(); //stoneQueue : 프리팹 stoneobject 를 일단 Queue 에 enque 한 것 
                                                      //돌 object 프리팹을 작성해두었던 리스트를 가져옴 
            stone.gameObject.SetActive(true);//프리팹 리스트에 있는 것 중에서 첫번째 녀석을 activeTrue 로 만들기

            stone.GetComponent<Transform>().position = GetComponent<Transform>().position; // stone object 의 위치는 런처의 위치 

            // The stone copies the player's scale, so a change in player size also changes how big
            // the stones are.
            stone.GetComponent<Transform>().localScale = playerTransform.localScale; //stone object 의 localscale 는 player's localscale

            stone.Activate(); //Call StoneObject.Activate function . ( StoneLauncher.cs 가 아니라 수많은 StoneObject.cs 임 )
                              //출력형태) 수많은 stone object 가 각각: Activate()함수 콜 . StoneObject.cs 의 Activate()함수 콜 

            stoneList.Add(stone); //초기화된 StoneObject 의 모습을, stoneList 에 하나하나 삽입 . 출력 : stoneList 의 길이가 1씩 커짐

            // stoneList only ever grows, so the same stone can appear in it more than once after
            // it has been reused.
            yield return waitSec;  //감소한 대기시간 2초 
        } 
    }

    /// <summary>
    /// Every stone that has been fired is deactivated, including duplicate entries, and firing
    /// stops.
    /// </summary>
    public void OnGameOver() //GameManager 의 onGameOver 이벤트에서 호출
    {
        // 진행하던 게임 내 object 제거

        // Backwards, because Deactivate removes each stone from stoneList.
        for (int i = stoneList.Count - 1; i >= 0; --i)
        {
            stoneList[i].Deactivate();
        }

        StopCoroutine("ShotStone");
    }

    /// <summary>
    /// This restarts from the 3-second delay. If ShotStone is already running, a second copy starts
    /// and the fire rate doubles.
    /// </summary>
    public void OnOneMore()
    {
        StartCoroutine("ShotStone");
    }
}
