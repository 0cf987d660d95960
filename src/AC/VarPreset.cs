using System.Collections.Generic;
using UnityEngine;

namespace AC
{

	/** Used by Menus to display GVars in a user-editable way. */
	[System.Serializable]
	public class VarPreset
	{

		/** The label to display */
		public string label;
		/** A unique identifier, able to be referenced if the preset is part of an "array" */
		public int ID;
		/** The values contained in the preset */
		public List<PresetValue> presetValues = new List<PresetValue>();


		/**
		 * The default Constructor.
		 * This copies the values from an existing list of GVars.
		 * @param _vars The list of GVars to copy from.
		 * @param idArray An array of ID numbers that presets may use (usually from the PlayerMenus class)
		 */
		public VarPreset (List<GVar> _vars, int[] idArray)
		{
			presetValues = new List<PresetValue>();
			presetValues.Clear ();

			foreach (GVar _var in _vars)
			{
				presetValues.Add (new PresetValue (_var));
			}

			// ID is the lowest number from 0 up that no ID in the array holds, in any order.
			// With {0, 1, 2} the ID ends at 3.
			while (System.Array.IndexOf (idArray, ID) >= 0)
			{
				ID ++;
			}

			label = "New preset";
		}


		/**
		 * Updates the preset to contain any GVars not yet already included.
		 * @param _vars The list of GVars to copy from, if not already included
		 */
		public void UpdateCollection (List<GVar> _vars)
		{
			// The first pass adds any GVar not yet held. The second pass drops held values whose
			// GVar id is gone, so the preset mirrors _vars by id.
			foreach (GVar _var in _vars)
			{
				bool contains = false;

				foreach (PresetValue presetVar in presetValues)
				{
					if (presetVar.id == _var.id)
					{
						contains = true;
						break;
					}
				}

				if (!contains)
				{
					presetValues.Add (new PresetValue (_var));
				}
			}

			for (int i=0; i<presetValues.Count; i++)
			{
				bool contains = false;

				foreach (GVar _var in _vars)
				{
					if (presetValues[i].id == _var.id)
					{
						contains = true;
						break;
					}
				}

				if (!contains)
				{
					presetValues.RemoveAt (i);
					// Step back so the element shifted into slot i is still checked.
					i--;
				}
			}
		}


		/**
		 * Updates the preset to contain a GVar, if not already included.
		 * @param _var The GVar to copy from, if not already included
		 */
		public void UpdateCollection (GVar _var)
		{
			bool contains = false;
			foreach (PresetValue presetVar in presetValues)
			{
				if (presetVar.id == _var.id)
				{
					contains = true;
					break;
				}
			}
			
			if (!contains)
			{
				presetValues.Add (new PresetValue (_var));
			}
		}


		/**
		 * <summary>Gets a desired PresetValue that matches a GVar.</summary>
		 * <param name = "_var">The GVar to search for a PresetValue match for</param>
		 * <returns>The desired PresetValue, if found.  If no match is found, a new PresetValue is created with the same value as the GVar, and returned.</returns>
		 */
		public PresetValue GetPresetValue (GVar _var)
		{
			foreach (PresetValue presetVar in presetValues)
			{
				if (presetVar.id == _var.id)
				{
					return presetVar;
				}
			}

			// Unlike the int overload, a miss here adds a new value to the preset, so lookups can
			// grow the list.
			PresetValue newPresetVar = new PresetValue (_var);
			presetValues.Add (newPresetVar);
			return newPresetVar;
		}


		/**
		 * <summary>Gets a desired PresetValue that contains a given variable ID.</summary>
		 * <param name = "variableID">The GVar ID to search for a PresetValue match for</param>
		 * <returns>The desired PresetValue, if found.  Otherwise, null is returned</returns>
		 */
		public PresetValue GetPresetValue (int variableID)
		{
			foreach (PresetValue presetVar in presetValues)
			{
				if (presetVar.id == variableID)
				{
					return presetVar;
				}
			}

			// A missing id gives null, so callers must check before use.
			return null;
		}
	}

}
