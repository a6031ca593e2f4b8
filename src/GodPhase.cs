using UnityEngine;

/// <summary>
/// 端末から直接受け取る<para />
/// タッチ数が増えるたびに、タッチフェーズが個別に更新される。
/// </summary>
public enum GodPhase
{
    /// <summary>
    /// 無効値
    /// </summary>
    None = -1,
    /// <summary><inheritdoc cref="UnityEngine.TouchPhase.Began"/></summary>
    Began = TouchPhase.Began,
    /// <summary><inheritdoc cref="UnityEngine.TouchPhase.Moved"/></summary>
    Moved = TouchPhase.Moved,
    /// <summary><inheritdoc cref="UnityEngine.TouchPhase.Stationary"/></summary>
    Stationary = TouchPhase.Stationary,
    /// <summary><inheritdoc cref="UnityEngine.TouchPhase.Ended"/></summary>
    Ended = TouchPhase.Ended,
    /// <summary><inheritdoc cref="UnityEngine.TouchPhase.Canceled"/></summary>
    Canceled = TouchPhase.Canceled
}
