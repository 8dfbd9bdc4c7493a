using UnityEngine;

/// <summary>
/// The shared singleton base under the name the scripts use; the work is done by Datas&lt;T&gt;.
/// </summary>
public class Kyouyuu<T> : Datas<T> where T : Kyouyuu<T> {
}
