using UnityEngine;

public class RunnerControl : MonoBehaviour
{
    [SerializeField] private BikeControl _bike;
    [SerializeField] private Animator _runAnimControl;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void JumpAnim()
    {
        // Sets the trigger only while the bike reports jumping; otherwise nothing happens.
        if (_bike.isJumping)
        {
            _runAnimControl.SetTrigger("Jump");
        }
    }

    public void SlideAnim()
    {
        Debug.Log("SlideAnim");
        // Rolls regardless of bike state.
        _runAnimControl.SetTrigger("Roll");
    }
}
