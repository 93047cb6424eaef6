/*
 * Declares an empty MonoBehaviour with no fields or behavior.
 */
using UnityEngine;
using Mono.Data.Sqlite;


public class RevMobTest : MonoBehaviour
{
	
}
