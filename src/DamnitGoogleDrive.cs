/*
 * Empty MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class DamnitGoogleDrive : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
