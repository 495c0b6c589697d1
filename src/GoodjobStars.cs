using UnityEngine;

public class GoodjobStars : MonoBehaviour {

    public LevelStar[] stars;
    private int _value;
    private TransitionWidget _transition;

    // Use this for initialization
    void Awake()
    {
        // Reset so the first show starts from the beginning state.
        _transition = GetComponent<TransitionWidget>();
        _transition.ResetToBeginning();
    }


    /// <summary>
    /// Setting the value refreshes the stars. Star i is lit when i is below the value, so 2 lights
    /// indices 0 and 1.
    /// </summary>
    public int value
    {
        set

        {
            _value = value;
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].setActive(i < _value);
            }
        }
        get
        {
            return _value;
        }
    }

    public void show()
    {
        _transition.ComeIn();
    }

    public void hide()
    {
        _transition.Leave();
    }
}
