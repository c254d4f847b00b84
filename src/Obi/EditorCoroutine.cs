using System.Collections;
using UnityEngine;

namespace Obi
{
	public class EditorCoroutine
	{
		readonly IEnumerator routine;
		object result;

		EditorCoroutine(IEnumerator _routine)
		{
			routine = _routine;
		}

		public static EditorCoroutine StartCoroutine(IEnumerator _routine)
		{
			EditorCoroutine coroutine = new EditorCoroutine(_routine);
			coroutine.Start();
			return coroutine;
		}

		/// <summary>
		/// Result is the value yielded by the coroutine.
		/// </summary>
		public object Result { get { return result; } }

		bool isDone;

		/// <summary>
		/// IsDone indicates if the coroutine has finished its task or not.
		/// </summary>
		public bool IsDone { get { return isDone; } }

		/// <summary>
		/// Resets state and then advances the routine once right away, so a routine that ends on
		/// its first step reports IsDone on return. The editor's update advances it after that.
		/// </summary>
		void Start()
		{
			isDone = false;
			result = null;
			UnityEditor.EditorApplication.update += Update;
			Update();
		}

		/// <summary>
		/// Sets the flag and leaves the editor's update; the routine is not rewound or disposed.
		/// </summary>
		public void Stop()
		{
			isDone = true;
			UnityEditor.EditorApplication.update -= Update;
		}

		void Update()
		{
			bool stepResult = routine.MoveNext();
			// Read even when MoveNext returns false.
			result = routine.Current;
			if (!stepResult)
				Stop();
		}

		public static void ShowCoroutineProgressBar(string title, EditorCoroutine coroutine)
		{

		}
	}
}
