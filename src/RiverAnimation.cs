/*
 * Scrolls the main texture of each river renderer along U, raising the offset by FLOWING_SPEED per
 * second and resetting it to 0 once it passes 1.
 */
using UnityEngine;

public class RiverAnimation : MonoBehaviour
{
    [SerializeField, Header("川")]
    private MeshRenderer[] river;

    private float flowingtime;

    [SerializeField, Header("流れる速度")]
    private float FLOWING_SPEED = 20f;

    private void Update()
    {
        flowingtime += Time.deltaTime * FLOWING_SPEED;
        if (flowingtime > 1.0f)
        {
            flowingtime = 0f;
        }

        for (int i = 0; i < river.Length; i++)
        {
            river[i].material.SetTextureOffset("_MainTex", new Vector2(flowingtime, 0));
        }
    }
}
