/*
 * Lets a single string argument set an Animator bool. The first character is the value and the
 * rest is the parameter name, so "1Running" sets Running to true.
 */
using UnityEngine;

public class animationParameterInterface : MonoBehaviour
{
    Animator myAnim;

    void Start()
    {
        myAnim = gameObject.GetComponent<Animator>();
    }

    public void SetBool(string inString)
    {
        string parameterName = inString.Substring(1, inString.Length - 1);
        // Any nonzero digit means true. A non-digit first character gives -1 from GetNumericValue,
        // which also counts as true.
        bool result = ((int)char.GetNumericValue(inString[0])) != 0;
        myAnim.SetBool(parameterName, result);
    }
}
