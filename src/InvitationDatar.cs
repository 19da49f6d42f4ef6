/*
 * Holds a single static boolean flag, initially false, that any code can read or set.
 */
using UnityEngine;
public class InvitationDatar  {
    public static  bool m_get = false;

}
