using UnityEngine;



/// <summary>
/// 寻路碰撞体
/// </summary>
public class PathCollision : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }




}
