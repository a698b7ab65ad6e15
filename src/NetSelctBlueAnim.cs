/*
 * Forwards OpenSe calls to ReduceBlue on the static NetSelect instance.
 */
using UnityEngine;

public class NetSelctBlueAnim : MonoBehaviour
{
    public void OpenSe()
    {
        NetSelect.instance.ReduceBlue();
    }
}
