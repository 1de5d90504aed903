//**
//** 状态改变器
//**

using UnityEngine;
using jalriNor.UI;

/// <summary>
/// Holds only a state name set in the Inspector; Start has an empty body.
/// </summary>
public class UIStateChanger : MonoBehaviour
{
    public string stateName;

    void Start()
    {

    }
}
