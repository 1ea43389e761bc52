using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Global game state kept in static fields, shared across scenes.
/// </summary>
public class StaticParams : MonoBehaviour {

    public static GameObject player;
    public static bool isLoadCompleted;
    /// <summary>
    /// Флаг. Если конец игры - то true. Но после этого необходимо очистить уровень
    /// </summary>
    public static bool isGameOver = true;

    /// <summary>
    /// Текущая скорость
    /// </summary>
    public static float speed = 18.15f;
    /// <summary>
    /// Стартовая скорость
    /// </summary>
    public static float starterSpeed = 18.15f;
    /// <summary>
    /// На сколько увеличивается скорость без бонуса
    /// </summary>
    public static float countAddSpeed = 0.5f;
    /// <summary>
    /// Включен ли звук
    /// </summary>
    public static bool isSound = true;
    /// <summary>
    /// Multipliers default to 1, meaning no bonus is active.
    /// </summary>
    public static int coinsMultiplyer = 1;
    public static int scoreMultiplyer = 1;
    public static float speedMultiplyer = 1f;
    /// <summary>
    /// Сколько кушаем монеток
    /// </summary>
    public static int scoreInMemory;

    public static float score;

    /// <summary>
    /// Список бонусов
    /// </summary>
    public List<GameObject> list_Bonuses = new List<GameObject>();
    /// <summary>
    /// Список конфет
    /// </summary>
    public List<GameObject> list_Candies = new List<GameObject>();
}
