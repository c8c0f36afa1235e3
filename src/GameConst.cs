/*
 * Groups shared string constants used as keys or names elsewhere; they are matched as plain text,
 * so changing a value changes the key.
 */
using UnityEngine;
public class GameConst
{
    public const string LOCALINDICATION = "MjLogicData35111";
    public const string PHYSICALDATA = "PhysicalData";
    public const string AUDIODATA = "AUDIODATA";
    public const string PLAYERGAMECONST = "PLAYERGAMECONST";


    public const string UM_StartGame = "StartGame";
    public const string UM_InTheSecondPass = "InTheSecondPass";
    public const string UM_FinishFirstPass = "FinishFirstPass";
    public const string UM_InTheFirstPass = "InTheFirstPass";


}
