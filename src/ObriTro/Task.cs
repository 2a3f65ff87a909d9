/*
 * A coroutine that another coroutine can wait on: `yield return task.UntilDone;`. It runs on the
 * given MonoBehaviour, or on the persistent TaskManager when none is given.
 */
using System.Collections;
using UnityEngine;

namespace ObriTro
{
	public class Task
	{
		/// <summary>
		/// The running coroutine; yielding it waits until the routine has ended.
		/// </summary>
		public Coroutine UntilDone { get; private set; }

		/// <summary>
		/// With coroutine true the routine runs as a coroutine over the following frames; with false
		/// it is run through at once.
		/// </summary>
		public static Task Create(MonoBehaviour owner, IEnumerator routine, bool coroutine)
		{
			Task task = new Task();
			if (!coroutine)
			{
				RunNow(routine);
				return task;
			}
			if (owner == null)
			{
				if (TaskManager.Instance == null)
				{
					GameObject go = new GameObject("TaskManager");
					Object.DontDestroyOnLoad(go);
					go.AddComponent<TaskManager>();
				}
				owner = TaskManager.Instance;
			}
			task.UntilDone = owner.StartCoroutine(routine);
			return task;
		}

		private static void RunNow(IEnumerator routine)
		{
			while (routine.MoveNext())
			{
				if (routine.Current is IEnumerator)
				{
					RunNow((IEnumerator)routine.Current);
				}
			}
		}
	}
}
