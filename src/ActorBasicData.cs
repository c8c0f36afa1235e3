/// <summary>
/// Holds an actor's id, type and asset path given to the constructor, plus pet or monster records
/// fetched by id from the pet and monster lookup singletons when the matching setter is called.
/// </summary>
public class ActorBasicData
{
    public int Int_ActorId;
    public string Str_AssetPath;
    public Const.ActorType Enum_ActorType;
    //基本信息
    public ActorBasicData(int id, Const.ActorType actorType, string path)
    {
        this.Int_ActorId = id;
        this.Enum_ActorType = actorType;
        this.Str_AssetPath = path;
    }
    public PetData Cls_petData;
    public MonsterData Cls_monsterData;
    public void FnSetPetData(int petid)
    {
        Cls_petData = PetDataControl.Instance.FnGetPetDataByKey(petid);
    }
    public void FnSetMonsterData(int id)
    {
        Cls_monsterData = MonsterDataControl.Instance.FnGetDataById(id);
    }
    public void FnSetNpcData(int id)
    {

    }
}
