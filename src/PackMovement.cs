/*
 * Sends three packs on endless linear DOTween moves to final's local position after a 15-second
 * wait, and counts packs into the truck with a timer. Start resets packCounter, and it then grows
 * by one every pm_time seconds, starting 2.5 seconds after the moves begin.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class PackMovement : MonoBehaviour
{
    public int packCounter;

    public GameObject final;
    public GameObject pack1;
    public GameObject pack2;
    public GameObject pack3;

    float pm_delay = 15.0f; // The initial start delay wait time of the pack
    float pm_time = 5.0f; // The transit time before a pack is loaded into the truck
    float delayYield = 5.0f; // The chaser(second) packs delay time
    float packApprox = 1.5f;

    void Awake()
    {
        CheckBooster();
    }

    public void CheckBooster()
    {
    }

    IEnumerator Start()
    {
        packCounter = 0;
        yield return new WaitForSeconds(pm_delay);

        MovePacks();

        // First call at packApprox + 1 = 2.5 seconds, then every pm_time = 5 seconds, matching one
        // move's length.
        InvokeRepeating("PackCounterInTruck", packApprox + 1, pm_time);
    }

    void MovePacks()
    {
        print("call _ news ");
        // pack1 starts after 1 second, while pack2 and pack3 start together after 2.5 + 1.5 = 4
        // seconds; each move takes pm_time and restarts from its start position.
        pack1.transform.DOLocalMove(final.transform.localPosition, pm_time).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).SetDelay(1);
        pack2.transform.DOLocalMove(final.transform.localPosition, pm_time).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).SetDelay(2.5f + packApprox);
        pack3.transform.DOLocalMove(final.transform.localPosition, pm_time).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).SetDelay(2.5f + packApprox);
    }

    void PackCounterInTruck()
    {
        packCounter += 1;
    }
}
