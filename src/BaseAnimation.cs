/*
 * Wraps the object's Animator and writes one parameter, whose name comes from setName, as an int,
 * bool or float. Start fetches the Animator and logs an error if it is missing.
 */
using UnityEngine;

public class BaseAnimation : MonoBehaviour
{
    protected Animator _animator;
    /// <summary>
    /// Stays empty until setName is called, so callers set the name before any ChangeAnimation
    /// call.
    /// </summary>
    protected string animName = string.Empty;

    // Use this for initialization
    void Start()
    {
        _animator = GetComponent<Animator>();
        if (_animator == null)
        {
            Debug.LogError("Animatorコンポーネントの取得に失敗しました！");
        }
    }


    public virtual void ChangeAnimation(int param)
    {
        _animator.SetInteger(animName, param);
    }

    public virtual void ChangeAnimation(bool param)
    {
        _animator.SetBool(animName, param);
    }

    public virtual void ChangeAnimation(float param)
    {
        _animator.SetFloat(animName, param);
    }
    public void setName(string str)
    {
        animName = str;
    }
}
