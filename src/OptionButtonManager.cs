/*
 * Only publishes its own instance through the static field in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionButtonManager : MonoBehaviour
{
    public static OptionButtonManager instance;
    void Awake()
    {
        instance = this;
    }
}
