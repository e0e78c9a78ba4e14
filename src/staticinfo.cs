/*
 * Holds a single static flag, started, which begins false and lasts for the whole app session.
 */
using UnityEngine;

public static class staticinfo {
public static bool started = false;
}
