/*
 * Declares an empty DebugLogger class with no fields or methods.
 */
using UnityEngine;

public class DebugLogger 
{
}
