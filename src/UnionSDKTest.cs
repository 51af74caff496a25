/*
 * Declares an empty MonoBehaviour that has no fields or methods.
 */
using UnityEngine;

public class UnionSDKTest : MonoBehaviour
{
}
