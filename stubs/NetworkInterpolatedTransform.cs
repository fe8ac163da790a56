// Stand-in for NetworkInterpolatedTransform from Unity's networking example; the scripts only turn it on and off.
using UnityEngine;

public class NetworkInterpolatedTransform : MonoBehaviour
{
}
