/*
 * Marks a scene collider as a path or a door, and hands out its rotation and a combined id.
 */
using UnityEngine;

public class SceneCollisionInfo : MonoBehaviour
{
    public enum CollisionType
    {
        Path,
        Door,
    }

    private int int_Uid;

    public int Int_Uid
    {
        get
        {
            // Scene 3 with collision 7 gives 307; ids stay distinct only while collision ids are 0
            // to 99.
            return Int_SceneId * 100 + Int_CollisionId;
        }
    }

    public int Int_SceneId;
    public int Int_CollisionId;

    public Vector3 V3_RotaInfo;
    public CollisionType Enum_CollisoionType;

    // Start is called before the first frame update
    void Start()
    {

    }

    public virtual Vector3 FnGetRotaInfo()
    {
        return V3_RotaInfo;
    }

}
