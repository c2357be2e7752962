/*
 * A generic singleton base that adds nothing to MonoBehaviourSingleton.
 */
using UnityEngine;

public abstract class ASingleton<T> : MonoBehaviourSingleton<T> where T : MonoBehaviour
{
}
