/*
 * Checks internet access asynchronously and stores the outcome in the static
 * isInternetConnectionEnabled flag for callers to read later. CheckInternetConnection creates a
 * temporary GameObject hosting this component. CheckNetworkReachability starts a ping only when
 * the device reports a carrier or local-network route, and CheckPing then polls that ping once per
 * frame for up to two seconds. In every path the host object destroys itself once the flag is set.
 */
using System.Collections;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
public class InternetConnectionUtil : MonoBehaviour {

    /// <summary>
    /// With no network the flag is set at once, but in the ping path it keeps its old value for
    /// several frames, so a read straight after CheckInternetConnection may be stale.
    /// </summary>
    public static bool isInternetConnectionEnabled = false;
    /// <summary>
    /// The address pinged to confirm a connection; a host may point it elsewhere.
    /// </summary>
    public static string pingAddress = "8.8.8.8";

    public static void CheckInternetConnection() {
        GameObject utilGameObject = new GameObject();
        utilGameObject.name = "InternetConnectionUtil";
        var utilObject = utilGameObject.AddComponent<InternetConnectionUtil>();
        utilObject.CheckNetworkReachability();
    }

    private void CheckNetworkReachability() {
        bool network;

        switch (Application.internetReachability) {
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                network = true;
                break;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                network = true;
                break;
            case NetworkReachability.NotReachable:
                network = false;
                break;
            // Any unlisted reachability value counts as no network.
            default:
                network = false;
                break;
        }

        if (network) {
            Ping ping = new Ping(pingAddress);
            // Passes the start time and a two-second limit so CheckPing can decide when to give
            // up.
            StartCoroutine(CheckPing(ping, Time.time, 2f));
        }
        else {
            isInternetConnectionEnabled = false;
            Destroy(gameObject);
        }
    }

    private IEnumerator CheckPing(Ping ping, float pingStartTime, float waitingTime) {
        // Each frame, a finished ping sets true, an unfinished ping within the limit keeps
        // waiting, and an unfinished ping past it sets false; for example, a ping started at time
        // 10 and still pending at 12.1 yields false.
        while (ping != null) {
            bool stopCheck = true;
            if (ping.isDone) {
                isInternetConnectionEnabled = true;
            }
            else if (Time.time - pingStartTime < waitingTime) {
                stopCheck = false;
            }
            else {
                isInternetConnectionEnabled = false;
            }
            if (stopCheck) {
                ping = null;
            }
            yield return null;
        }
        // Reached only after a result has been written, so the helper object never outlives the
        // check.
        Destroy(gameObject);
    }
}
}
