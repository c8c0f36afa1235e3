/// <summary>
/// Lazily created singleton whose table initialization method has an empty body.
/// </summary>
public class AllDataControl
{
    private static AllDataControl _self;
    public static AllDataControl Instance
    {
        get
        {
            if (_self == null)
            {
                _self = new AllDataControl();
            }
            return _self;
        }
    }
    public void FnInitAllTxtData()
    {

    }
}
