/*
 * Turns the meteors on screen into coins for about three seconds. Activate blocks red meteors and
 * moves all active coins into CoinCreator's pool queue. ChangeToCoinUpdate then, every 0.02
 * seconds, sets the meteor speed to 0.6 and replaces each child of meteorTransform with a coin of
 * the same position, scale and speed. At the end it sets the speed and the red meteor limit back
 * to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChangeToCoinLauncher : MonoBehaviour
{
    [SerializeField]
    private GameManager gameMgr;
    [SerializeField]
    private MeteorCreator meteorCreator;
    [SerializeField]
    private CoinCreator coinCreator;
    [SerializeField]
    private Transform meteorTransform;

    private List<MeteorObject> removeMeteorList;

    private void Awake()
    {
        removeMeteorList = new List<MeteorObject>();
    }

    public void Activate()
    {
        gameMgr.maxRedMeteor = 0;

        // Coins are copied out before the clear, so each one is enqueued once and in its list
        // order.
        List<CoinObject> removeList = new List<CoinObject>();
        for (int i = 0; i < coinCreator.coinList.Count; i++)
        {
            removeList.Add(coinCreator.coinList[i]);
        }

        coinCreator.coinList.Clear();

        for (int i = 0; i < removeList.Count; i++)
        {
            coinCreator.coinQueue.Enqueue(removeList[i]);
        }
        removeList.Clear();

        StartCoroutine("ChangeToCoinUpdate");
    }

    private IEnumerator ChangeToCoinUpdate()
    {
        WaitForSeconds waitSec = new WaitForSeconds(0.02f);

        float time = 0;
        float startTime = Time.time;
        float oldSpeed = gameMgr.meteorSpeed;
        float speed = 0.6f;

        while (true)
        {
            yield return waitSec;

            // Set on every pass, so a speed changed elsewhere during the three seconds is pushed
            // back to 0.6.
            gameMgr.meteorSpeed = speed;

            if (meteorCreator.meteorList.Count > 0)
            {
                removeMeteorList.Clear();

                for (int i = 0; i < meteorTransform.childCount; i++)
                {
                    coinCreator.SpawnCoin(meteorTransform.GetChild(i).position, meteorTransform.GetChild(i).localScale, meteorTransform.GetChild(i).GetComponent<MeteorObject>().speed);
                    removeMeteorList.Add(meteorTransform.GetChild(i).GetComponent<MeteorObject>());

                    gameMgr.redMeteorCount = 0;
                    gameMgr.whiteMeteorCount = 0;
                }

                // Deactivation runs only after the child loop, so the children indexed above stay
                // as they were while coins are spawned.
                for (int i = 0; i < removeMeteorList.Count; i++)
                {
                    removeMeteorList[i].Deactivate();
                }

                removeMeteorList.Clear();
            }
            
            // Counts the scaled time since the start, so the loop ends after 3 seconds however
            // long each wait lasts.
            time = Time.time - startTime;
            if (time > 3)
            {
                // Ends with meteor speed 1 and one red meteor allowed.
                gameMgr.meteorSpeed = 1;
                gameMgr.maxRedMeteor = 1;
                break;
            }
        }
    }
}
