/*
 * Builds tutorial data from a CSV text asset, turning each row into a TutorialUnit whose
 * TutorialActions are keyed by name. Each action tracks progress clamped between 0 and its
 * finishCondition, and a unit is finished once every action reaches its condition. GetListing
 * returns the units keyed by type name.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NorteFen
{
	[System.Serializable]
	public class TutorialUnit
	{
		public string name;
		public TutorialUnitType type;
		public Dictionary<string,TutorialAction> tutorialActionMap = new Dictionary<string, TutorialAction>();
		public int tutorialActionMapCount
		{
			get
			{
				return tutorialActionMap.Count;
			}
		}
		
		public void Finish()
		{
			foreach(TutorialAction action in tutorialActionMap.Values)
				action.Finish();
		}
		public void Reset()
		{
			foreach(TutorialAction action in tutorialActionMap.Values)
				action.Reset();
		}
		
		/// <summary>
		/// An empty action map counts as finished, since no action fails the check.
		/// </summary>
		public bool isFinished
		{
			get
			{
				foreach(TutorialAction action in tutorialActionMap.Values)
				{
					if(!action.isFinished)
						return false;
				}
				return true;
			}
		}
	}
	
	[System.Serializable]
	public class TutorialAction
	{
		public string name;
		public TutorialActionType type;
		public string line;
		
		public float finishCondition;
		private float _progress;
		public float progress
		{
			get
			{
				return _progress;
			}
			set
			{
				// Clamped on every write: with finishCondition 3, setting 5 stores 3 and setting
				// -1 stores 0.
				_progress = Mathf.Clamp(value,0,finishCondition);
			}
		}
		
		public void Finish()
		{
			progress = finishCondition;
		}
		public void Reset()
		{
			progress = 0;
		}
		
		public float normalizedProgress
		{
			get
			{
				// With finishCondition 4 and progress 1 this gives 0.25.
				return Mathf.Clamp(progress / finishCondition,0,1);
			}
		}
		public bool isFinished
		{
			get
			{
				return progress >= finishCondition;
			}
		}
	}

	public static class TutorialListing
	{
		public static Dictionary<string,TutorialUnit> GetListing()
		{
			Dictionary<string,TutorialUnit> dict = new Dictionary<string, TutorialUnit>();
			string tutorialListingCSV = "TextAssets/TutorialListing2";
			TextAsset file = (TextAsset)Resources.Load(tutorialListingCSV);
			string [] strFile;
			string [] strLine;
			//DONT READ THE HEADER
			strFile = file.text.Split('\n');

			for(int i=1;i<strFile.Length;i++)
			{
				strLine = strFile[i].Split(',');

				TutorialUnit unit = new TutorialUnit();
				unit.name = strLine[0].Trim();
				// The first column must name a TutorialUnitType member, or Enum.Parse throws.
				unit.type = (TutorialUnitType) System.Enum.Parse(typeof(TutorialUnitType), unit.name);
				
				// Remaining columns are read in triples of action name, finish count and prompt
				// line; a row U,X,3,Go gives unit U one action X that needs 3, with line Go.
				for(int j=1;j<strLine.Length;j+=3)
				{
					TutorialAction action = new TutorialAction();
					action.name = strLine[j].Trim();
					action.type = (TutorialActionType) System.Enum.Parse(typeof(TutorialActionType), action.name);
					action.finishCondition = int.Parse(strLine[j+1]);
					action.line = string.Format("{0}" ,strLine[j+2].Trim());

					unit.tutorialActionMap.Add(action.name,action);
				}

				// A repeated unit type throws on Add, as a repeated action name does above.
				dict.Add(unit.type.ToString(),unit);
			}
			
			return dict;
		}
	}
}
