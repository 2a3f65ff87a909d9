/*
 * Shared helpers: the save files (one base name under LocalPath.GameStatePath, to which each kind
 * appends its suffix or slot number), Base64, the clock, number remapping and formatting, explicit
 * UI navigation between the Selectables of listed GameObjects, and CanvasGroup fades.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace ObriTro
{
	public static class ObriTroUtilities
	{
		/// <summary>
		/// Horizontal: the list runs along each row; Vertical: it runs down each column.
		/// </summary>
		public enum NavOrientation
		{
			Horizontal,
			Vertical
		}

		/// <summary>
		/// Base name of every save file: slot 3 is "GameState3", the saves list "GameStateSaves".
		/// </summary>
		public static string GameStateFileName()
		{
			return "GameState";
		}

		public static bool FileExists(string dirPath, string fileName)
		{
			return File.Exists(dirPath + fileName);
		}

		public static byte[] ReadAllBytes(string filePath)
		{
			return File.ReadAllBytes(filePath);
		}

		public static string EncodeBytesToBase64(byte[] bytes)
		{
			return Convert.ToBase64String(bytes);
		}

		/// <summary>
		/// Null when the text is not Base64, which the callers treat as corrupted data.
		/// </summary>
		public static byte[] DecodeBase64String(string encoded)
		{
			try
			{
				return Convert.FromBase64String(encoded);
			}
			catch (FormatException)
			{
				return null;
			}
		}

		/// <summary>
		/// Seconds since 1970-01-01 UTC.
		/// </summary>
		public static double GetCurrentTime()
		{
			return (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
		}

		/// <summary>
		/// Maps value from the range from1..to1 onto from2..to2: Remap(128, 0, 255, 0, 1) is about 0.5.
		/// </summary>
		public static float Remap(float value, float from1, float to1, float from2, float to2)
		{
			return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
		}

		/// <summary>
		/// Splits at each run of digits, which are dropped: "cgAmy3Kiss" gives "cgAmy" and "Kiss".
		/// </summary>
		public static string[] SplitNumbers(string text)
		{
			return Regex.Split(text, @"\d+");
		}

		public static string ToRoman(int number)
		{
			int[] values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
			string[] numerals = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
			string result = "";
			for (int i = 0; i < values.Length; i++)
			{
				while (number >= values[i])
				{
					result += numerals[i];
					number -= values[i];
				}
			}
			return result;
		}

		/// <summary>
		/// Chains the objects' Selectables top to bottom; nothing above the first or below the last.
		/// </summary>
		public static void SetupListNavUpDown(ref List<GameObject> objects)
		{
			SetupGridNav(ref objects, objects.Count, 1, NavOrientation.Vertical);
		}

		/// <summary>
		/// Chains the objects' Selectables left to right; nothing before the first or after the last.
		/// </summary>
		public static void SetupListNavLeftRight(ref List<GameObject> objects)
		{
			SetupGridNav(ref objects, 1, objects.Count, NavOrientation.Horizontal);
		}

		/// <summary>
		/// Links each object's Selectable to its neighbours in a grid of rows by columns, filled in
		/// the list's order. A neighbour outside the grid or past the end of the list is left empty.
		/// </summary>
		public static void SetupGridNav(ref List<GameObject> objects, int rows, int columns, NavOrientation orientation)
		{
			for (int i = 0; i < objects.Count; i++)
			{
				Selectable selectable = objects[i].GetComponent<Selectable>();
				if (selectable == null)
				{
					continue;
				}
				int row = orientation == NavOrientation.Horizontal ? i / columns : i % rows;
				int column = orientation == NavOrientation.Horizontal ? i % columns : i / rows;

				Navigation nav = new Navigation();
				nav.mode = Navigation.Mode.Explicit;
				nav.selectOnUp = GridSelectable(objects, rows, columns, orientation, row - 1, column);
				nav.selectOnDown = GridSelectable(objects, rows, columns, orientation, row + 1, column);
				nav.selectOnLeft = GridSelectable(objects, rows, columns, orientation, row, column - 1);
				nav.selectOnRight = GridSelectable(objects, rows, columns, orientation, row, column + 1);
				selectable.navigation = nav;
			}
		}

		private static Selectable GridSelectable(List<GameObject> objects, int rows, int columns, NavOrientation orientation, int row, int column)
		{
			if (row < 0 || row >= rows || column < 0 || column >= columns)
			{
				return null;
			}
			int index = orientation == NavOrientation.Horizontal ? row * columns + column : column * rows + row;
			return index < objects.Count ? objects[index].GetComponent<Selectable>() : null;
		}

		/// <summary>
		/// Points one direction of the selectable's navigation at target and keeps the others.
		/// </summary>
		public static void ReplaceSpecificNav(NavDirection direction, Selectable selectable, Selectable target)
		{
			Navigation nav = selectable.navigation;
			nav.mode = Navigation.Mode.Explicit;
			switch (direction)
			{
				case NavDirection.Up:
					nav.selectOnUp = target;
					break;
				case NavDirection.Down:
					nav.selectOnDown = target;
					break;
				case NavDirection.Left:
					nav.selectOnLeft = target;
					break;
				case NavDirection.Right:
					nav.selectOnRight = target;
					break;
			}
			selectable.navigation = nav;
		}

		/// <summary>
		/// Tweens the group's alpha to the given value; onStart, onUpdate and onComplete are optional.
		/// </summary>
		public static void CanvasFadeIn(ref CanvasGroup canvasGroup, float alpha, float time = 0.3f, iTween.EaseType easeType = iTween.EaseType.easeOutSine, Action onStart = null, Action onUpdate = null, Action onComplete = null)
		{
			CanvasGroup group = canvasGroup;
			iTween.ValueTo(group.gameObject, iTween.Hash(
				"from", group.alpha,
				"to", alpha,
				"time", time,
				"easetype", easeType,
				"onstart", (Action<object>)((value) => { if (onStart != null) onStart(); }),
				"onupdate", (Action<object>)((value) =>
				{
					group.alpha = (float)value;
					if (onUpdate != null) onUpdate();
				}),
				"oncomplete", (Action<object>)((value) => { if (onComplete != null) onComplete(); })));
		}
	}
}
