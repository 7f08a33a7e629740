using UnityEngine;

/// <summary>
/// Effect on the player: DoEffect runs the subclass's Effect override, which does nothing here.
/// </summary>
public class BaseSelfEffect : MonoBehaviour
{
    public PlayerController player;
    public SpecialEffectXML effect;

    protected virtual void Effect()
    {

    }

    public void DoEffect()
    {
        Effect();
    }
}
