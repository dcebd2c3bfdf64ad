// Stand-in for Google Analytics' Unity component: the bridge only needs it to be there.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
}
