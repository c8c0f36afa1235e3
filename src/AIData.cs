/// <summary>
/// Pairs a follow distance and a safe distance, both set by the constructor.
/// </summary>
public class AIData
{
    public float Flt_FollowDis;
    public float Flt_SafeDis;

    public AIData(float follow, float safe)
    {
        this.Flt_FollowDis = follow;
        this.Flt_SafeDis = safe;
    }
}
