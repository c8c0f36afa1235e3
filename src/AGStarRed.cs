/*
 * Red variant of the area-game star: its Unity callbacks only defer to the base class, and it
 * reports star index 3.
 */
using UnityEngine;
using DorraRo.AreaGame;

public class AGStarRed : AGStarBase
{
    protected override void Awake()
    {
        base.Awake();
    }
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }
    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);
    }

    public override int FnGetStarIndex()
    {
        return 3;
    }
}
