/*
 * Binds the generic view pool to SampleModel rows without adding members.
 */
using UnityEngine;


public class SampleViewPool : GUIViewPool<SampleModel>
{
}
