/*
 * Keeps one flower object on the far side of the planet from the player. A coroutine waits two
 * seconds and then checks once a second; whenever the flower is inactive it is shown again, placed
 * and rotated to stand outward from the planet. Game over stops the checks, a one-more restart
 * begins them again, and ending the game hides the flower.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlowerCreator : MonoBehaviour
{
    [SerializeField]
    private GameManager gameMgr;
    [SerializeField]
    private UIManager uiMgr;

    [SerializeField]
    private SphereCollider earthCollider;
    [SerializeField]
    private Transform earthTransform;
    [SerializeField]
    private Transform earthObjectTransform;
    [SerializeField]
    private Transform playerTransform;
    [SerializeField]
    private GameObject flowerObject;

    private void Start()
    {
        // The flower is set up with the planet and then hidden, so its first appearance comes from
        // the coroutine.
        flowerObject.GetComponent<FlowerObject>().Init(earthTransform.GetComponent<EarthObject>(), earthTransform);
        flowerObject.gameObject.SetActive(false);
        StartCoroutine("SpawnFlower");

        gameMgr.onGameOver += OnGameOver;
        uiMgr.onOneMore += OnOneMore;
        uiMgr.onEndGame += OnEndGame;
    }

    private IEnumerator SpawnFlower()
    {
        yield return new WaitForSeconds(2f);
        float time = 0.0f;
        WaitForSeconds waitSec = new WaitForSeconds(1f);

        while (true)
        {
            yield return waitSec;
            // An active flower is left where it is; it is placed again only after something else
            // has hidden it.
            if (!flowerObject.gameObject.activeSelf)
            {
                flowerObject.gameObject.SetActive(true);

                // 플레이어 쪽으로 90도 돌림.
                Vector3 bet = earthTransform.position - playerTransform.position + new Vector3(
                    0, playerTransform.GetComponent<SpriteRenderer>().bounds.extents.y, 0);
                // Planet position plus (planet − player) is the point mirrored through the planet
                // centre, so the flower lands opposite the player, shifted by the player's half
                // sprite height. For example, a planet at (0,0) and a player at (0,3) with half
                // height 0.5 give bet (0,−2.5).
                flowerObject.GetComponent<Transform>().position = earthTransform.position + bet;
                flowerObject.GetComponent<Transform>().position = new Vector3(
                    flowerObject.GetComponent<Transform>().position.x, flowerObject.GetComponent<Transform>().position.y, 0);

                float rad = Mathf.Atan2(bet.y, bet.x);
                flowerObject.GetComponent<Transform>().eulerAngles = new Vector3(
                    0, 0, rad * Mathf.Rad2Deg - 90f);
            }
        }
    }

    public void OnGameOver()
    {
        // Name-based stop, matching the name-based StartCoroutine calls; a restart begins again
        // with the two-second delay.
        StopCoroutine("SpawnFlower");
    }

    public void OnOneMore()
    {
        StartCoroutine("SpawnFlower");
    }

    public void OnEndGame()
    {
        flowerObject.gameObject.SetActive(false);
    }
}
