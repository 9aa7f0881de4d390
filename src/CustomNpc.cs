/*
 * Sets up an Npc's animator on start. It nudges the "Armed" float toward 1 and, when
 * PlaySpecialAnimation is set, fires the trigger named by AnimationName.
 */
using Invector;
using Invector.vCharacterController;
using UnityEngine;
using UnityEngine.AI;
using Invector.vCamera;

public class CustomNpc : MonoBehaviour
{
    public bool PlaySpecialAnimation;
    [SerializeField]  [Tooltip("Tirrger name that will activate the animation")]
    string AnimationName;
    [SerializeField] [Tooltip("Set to true if Npc is a civilian")]
    bool Civilian;
    public Transform Target;
    public GameManager gameManager;
    Animator anim;
    float currentValue;

    void Start()
    {
        anim = GetComponent<Animator>();
        AnimatorValues("Armed", 1f,1f); 

        if (PlaySpecialAnimation)
        {
            anim.SetTrigger(AnimationName);
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.GetComponent<vProjectileControl>())
        {
           
        }
    }

    /// <summary>
    /// Moves an animator float one step of changeInValue toward newValue. The early exit compares
    /// newValue with the value cached by the previous call, not with the animator's current value.
    /// Example from Start: the cache is 0 and the target is 1 with a step of 1, so "Armed" is read
    /// (say 0) and set to 1.
    /// </summary>
    void AnimatorValues(string axisName, float newValue, float changeInValue = 0.05f)
    {
        if (Mathf.Approximately(currentValue, newValue))
        {
            return;
        }

        currentValue = anim.GetFloat(axisName);
        if (newValue > currentValue)
        {
            anim.SetFloat(axisName, currentValue + changeInValue);
        }

        else if (newValue < currentValue)
        {
            anim.SetFloat(axisName, currentValue - changeInValue);
        }
    }
}
