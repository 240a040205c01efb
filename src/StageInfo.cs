/*
 * Names the stage mesh that BattleMap shows while this player marker's stage is active.
 */
using UnityEngine;

public class StageInfo : MonoBehaviour 
{
    public string Link_Mesh_Name = string.Empty;
}
