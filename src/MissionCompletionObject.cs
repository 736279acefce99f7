/*
 * Maps a mission number from 1 to 20 to one of twenty textures assigned in the inspector, and
 * throws a UnityException for any other number.
 */
using UnityEngine;

public class MissionCompletionObject : MonoBehaviour {
    #region Mission_Complete textures
    /// <summary>
    /// Numbering starts at 1: field N is returned for mission id N.
    /// </summary>
    public Texture2D Mission_1_Completed_Text;
    public Texture2D Mission_2_Completed_Text;
    public Texture2D Mission_3_Completed_Text;
    public Texture2D Mission_4_Completed_Text;
    public Texture2D Mission_5_Completed_Text;
    public Texture2D Mission_6_Completed_Text;
    public Texture2D Mission_7_Completed_Text;
    public Texture2D Mission_8_Completed_Text;
    public Texture2D Mission_9_Completed_Text;
    public Texture2D Mission_10_Completed_Text;
    public Texture2D Mission_11_Completed_Text;
    public Texture2D Mission_12_Completed_Text;
    public Texture2D Mission_13_Completed_Text;
    public Texture2D Mission_14_Completed_Text;
    public Texture2D Mission_15_Completed_Text;
    public Texture2D Mission_16_Completed_Text;
    public Texture2D Mission_17_Completed_Text;
    public Texture2D Mission_18_Completed_Text;
    public Texture2D Mission_19_Completed_Text;
    public Texture2D Mission_20_Completed_Text;
    #endregion
    /// <summary>
    /// Numbers below 0 or above 20 are rejected first. Zero passes that check but matches no case,
    /// so it reaches the default and throws as well. Example: GetMissionCompletedText(7) returns
    /// Mission_7_Completed_Text, and a field left unassigned comes back as null rather than
    /// throwing.
    /// </summary>
    public Texture2D GetMissionCompletedText(int missionId) {
        if (missionId < 0 || missionId > 20) {
            throw new UnityException("No texture");
        }
        switch (missionId) {
            case 1:
                return Mission_1_Completed_Text;
            case 2:
                return Mission_2_Completed_Text;
            case 3:
                return Mission_3_Completed_Text;
            case 4:
                return Mission_4_Completed_Text;
            case 5:
                return Mission_5_Completed_Text;
            case 6:
                return Mission_6_Completed_Text;
            case 7:
                return Mission_7_Completed_Text;
            case 8:
                return Mission_8_Completed_Text;
            case 9:
                return Mission_9_Completed_Text;
            case 10:
                return Mission_10_Completed_Text;
            case 11:
                return Mission_11_Completed_Text;
            case 12:
                return Mission_12_Completed_Text;
            case 13:
                return Mission_13_Completed_Text;
            case 14:
                return Mission_14_Completed_Text;
            case 15:
                return Mission_15_Completed_Text;
            case 16:
                return Mission_16_Completed_Text;
            case 17:
                return Mission_17_Completed_Text;
            case 18:
                return Mission_18_Completed_Text;
            case 19:
                return Mission_19_Completed_Text;
            case 20:
                return Mission_20_Completed_Text;
            // Only 0 can reach this point, because the range test has already rejected every other
            // number without a case.
            default:
                throw new UnityException("No texture");
        }
    }
}
