/// <summary>
/// Messages of the text table; Language.Translate maps each to its line.
/// </summary>
public enum TextMessage {
    crystalTask,
    crystalCommentLeft,
    noInternet,
    crystallWaits,
    Play10min,
    left,
    min,
    TaskCompleted,
    taskTimePlayCompletedText,
    play20Games,
    gamesToPlayLeft,
    taskCompletedCountPlay,
    taskDayPlay_play5daysAndGetBonus,
    taskDayPlay_DaysLeft,
    taskDayPlay_TaskCompleted,
    taskCrystalFound,
    crystalsHave,
    crystalsNeed,
    notEnoughMoney,
    notEnoughCrystals,
    price,
    GetFree
}
