/*
 * Resets Kuutio to no rotation and records a direction vector and a label for the axis name passed
 * to lockAxis.
 */
using UnityEngine;
using UnityEngine.UI;

public class Peli : MonoBehaviour
{
    public Transform Kuutio;
    public Text status;
    private Vector3 direction = Vector3.zero;
    private string axisText = string.Empty;
    public Vector3 kokkeilu; 
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only the exact strings "X", "Y" and "Z" match; any other value still resets the rotation but
    /// keeps the previous direction and label.
    /// </summary>
    public void lockAxis(string axis) 
    {
        Kuutio.rotation = Quaternion.Euler(Vector3.zero); 
        
        if (axis == "X") 
        {
            Debug.Log("X valittuna");
            direction = Vector3.right;
            axisText = "X-akseli";
        } 
        else if (axis == "Y") 
        {
            Debug.Log("Y valittuna");
            direction = Vector3.up;
            axisText = "Y-akseli";
        }
        else if (axis == "Z") 
        {
            Debug.Log("Z valittuna");
            direction = Vector3.forward;
            axisText = "Z-akseli";
        }
    }
}
