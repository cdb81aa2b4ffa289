using UnityEngine;

/// <summary>
/// Per-car road speeds, one entry per car; AnimatedUVs scales them down by 10.
/// </summary>
public class BuildingPool : MonoBehaviour
{
	public float[] BuildingsActualSpeed = { -10.0f, -10.0f, -10.0f, -10.0f };
	public float[] BackHitSpeed = { -5.0f, -5.0f, -5.0f, -5.0f };
	public float[] SideHitSpeed = { -7.5f, -7.5f, -7.5f, -7.5f };
	public float[] TouchScreenSpeed = { -15.0f, -15.0f, -15.0f, -15.0f };
}
