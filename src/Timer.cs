/*
 * Defines two void callback delegate types with identical variable-length object argument lists.
 */
using UnityEngine;

public delegate void TimerFinish(params object[] args);
public delegate void TimerRunning(params object[] args);
