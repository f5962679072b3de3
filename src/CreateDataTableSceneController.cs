/*
 * Gives two text tools for the input field: each takes the pasted text, picks out parts of it,
 * copies the result to the system clipboard and logs it.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CreateDataTableSceneController : MonoBehaviour
{
    [SerializeField] private TMP_InputField inputField;
    [SerializeField] private Button createDataTableButton;
    [SerializeField] private Button createHashButton;
    // Start is called before the first frame update
    void Start()
    {
        SetButtonEvent();
    }
    private void SetButtonEvent()
    {
        createDataTableButton.onClick.AddListener(() => CreateDataTable(inputField.text));
        createHashButton.onClick.AddListener(() => CreateHash(inputField.text));
    }

    private void CreateDataTable(string s)
    {
        var urls = s.Split('\n');
        string output = "";
        for(int i = 0; i < urls.Length; i++)
        {
            if(i % 3 == 2)
            {
                output += urls[i] + "\n";
            }
        }
        GUIUtility.systemCopyBuffer = output;
        Debug.Log(output);
    }
    
    private void CreateHash(string s)
    {
        string output = "";
        // Splits on '.' and '?', then drops the first three pieces and the last one:
        // "a.b.c.h1.h2?q" gives pieces a, b, c, h1, h2, q and outputs "h1\nh2\n". Input with fewer
        // than five pieces yields an empty string.
        string[] urls = s.Split(new char[]{'.', '?'});
        for(int i = 3; i < urls.Length - 1; i++)
        {
            output += urls[i] + "\n";
        }
        GUIUtility.systemCopyBuffer = output;
        Debug.Log(output);
    }
}
