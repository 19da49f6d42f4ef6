/*
 * Declares an empty class with no members in the GPGSUtils namespace.
 */
using UnityEngine;
namespace GPGSUtils
{
    public class MyClass
    {

    }
}
