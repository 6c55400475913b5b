using UnityEngine;

public class shareAnimator : MonoBehaviour
{
    public Animator animanim;

    void Start()
    {
        animanim = GetComponent<Animator>();
    }

    public void shareAnimate()
    {
        // Invoke finds ano by name, so renaming it silently disables the animation.
        Invoke("ano", 0.01f);
    }

    void ano()
    {
        animanim.SetBool("go_share", true);
    }
}
