/*
 * Implements ITest through two integer properties, alongside an ITest field and an integer field.
 */
using RenleBex;
using UnityEngine;

public class InputTest : MonoBehaviour, ITest {
    public ITest testi;
    public int asd;

    public int luku1 { get; set; }

    public int luku2 { get; set; }
}
