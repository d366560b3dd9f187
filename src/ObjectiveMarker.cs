using UnityEngine;

public class ObjectiveMarker : MonoBehaviour
{

    public int levelNumber;
    // Use this for initialization
    void Start()
    {
        SetLevelNumber(levelNumber);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetLevelNumber(int num)
    {
        levelNumber = num;
        // Concatenating with an empty string turns the int into text.
        GetComponentInChildren<TextMesh>().text = string.Empty + num;
    }
}
