/*
 * Declares a Unity component class that adds no members of its own.
 */
using UnityEngine;

public class DictionaryHelper : MonoBehaviour
{

    
}
