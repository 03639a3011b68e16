/*
 * Holds per-stage settings set in the inspector, such as music, materials, thumbnail, name and a
 * CPU ball number, and exposes them through read-only getters.
 */
using UnityEngine;

public class StageData : MonoBehaviour
{
    [SerializeField, Header("BGM")]
    private AudioManager.BGM_INDEX bgm;
    [SerializeField, Header("床のマテリアル")]
    private Material floorMaterial;
    [SerializeField, Header("机のマテリアル")]
    private Material deskMaterial;
    [SerializeField, Header("的のマテリアル")]
    private Material targetMaterial;
    [SerializeField, Header("垂れ幕のマテリアル")]
    private Material roofMaterial;
    [SerializeField, Header("アシストマーク色")]
    private Color assistMarkColor;

    [SerializeField, Header("サムネ")]
    private Sprite thumbnail;
    /// <summary>
    /// Inside this class, name means this Sprite field, hiding the inherited object name.
    /// </summary>
    [SerializeField, Header("名前")]
    private Sprite name;
    [SerializeField, Header("名前")]
    private string nameText;
    [SerializeField, Header("レーン解放時のCPU使用ボール番号")]
    private int laneOpenBallCpuBallNo;

    public AudioManager.BGM_INDEX GetBgm() { return bgm; }
    public Material GetFloorMaterial() { return floorMaterial; }
    /// <summary>
    /// The lane and pin getters always return null, so callers must accept a null material.
    /// </summary>
    public Material GetLaneMaterial() { return null; }
    public Material GetPinMaterial() { return null; }
    public Material GetDeskMaterial() { return deskMaterial; }
    public Material GetTargetMaterial() { return targetMaterial; }
    public Material GetRoofMaterial() { return roofMaterial; }

    public Sprite GetThumbnail() { return thumbnail; }
    public Sprite GetName() { return name; }
    public string GetNameText() { return nameText; }

    public Color GetAssistMarkColor() { return assistMarkColor; }


    public int GetLaneOpenBallCpuBallNo() { return laneOpenBallCpuBallNo; }
}
