// Stand-in for the EZ_Time plug-in, written for this project: instead of asking a time server it
// takes the machine's clock when it starts. Until then myDateTime is year 1 ("no internet").
using System;
using UnityEngine;

public class EZ_Time : MonoBehaviour {
    public static DateTime myDateTime;

    void Start() {
        myDateTime = DateTime.Now;
    }
}
