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
        // Invoke finds PlayShareAnimation by name, so renaming it silently disables the animation.
        Invoke("PlayShareAnimation", 0.01f);
    }

    void PlayShareAnimation()
    {
        animanim.SetBool("go_share", true);
    }
}
