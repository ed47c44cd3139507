using System.Collections.Generic;
using GameDefine;

namespace StaticData
{
	/// <summary>
	/// Speech rows that play through UISpeechBalloon.AddExternSpeech when their situation comes up.
	/// Situation 1-3 are eSpeechSituation; 4 (health falls under half) and 5 (the hero dies) have
	/// no name in that enum. SubType is the stage for FirstStage and
	/// the rebirth count for AfterRebirth; 0 matches any.
	/// </summary>
	public class SpeechEvent
	{
		private const int SITUATION_HEALTHPOINT = 4;
		private const int SITUATION_DIED = 5;

		private static SpeechEvent m_instance = null;
		private List<iSpeechEvent> m_arrSpeech = new List<iSpeechEvent>();

		public static SpeechEvent Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new SpeechEvent();
				}
				return m_instance;
			}
		}

		private SpeechEvent()
		{
			foreach (Dictionary<string, string> row in DataTable.Load("SpeechEvent"))
			{
				iSpeechEvent data = new iSpeechEvent();
				data.ID = DataTable.ToInt(row, "ID");
				data.Situation = DataTable.ToInt(row, "Situation");
				data.SubType = DataTable.ToInt(row, "SubType");
				data.Pattern = row["Pattern"];
				m_arrSpeech.Add(data);
			}
		}

		public void CheckHealthPointEvent()
		{
			PlayEvent(SITUATION_HEALTHPOINT, 0);
		}

		public void CheckFirstStageEnterEvent(int stage)
		{
			PlayEvent((int)eSpeechSituation.FirstStage, stage);
		}

		public void CheckDiedEvent()
		{
			PlayEvent(SITUATION_DIED, 0);
		}

		public void CheckAfterRebirthEvent()
		{
			PlayEvent((int)eSpeechSituation.AfterRebirth, Define._abilityLv.At(0));
		}

		/// <summary>
		/// Plays one of the matching rows, picked at random; nothing when none matches.
		/// </summary>
		private void PlayEvent(int situation, int subType)
		{
			List<iSpeechEvent> arrFound = new List<iSpeechEvent>();
			foreach (iSpeechEvent data in m_arrSpeech)
			{
				if (data.Situation == situation && (data.SubType == 0 || data.SubType == subType))
				{
					arrFound.Add(data);
				}
			}

			if (arrFound.Count > 0)
			{
				UISpeechBalloon.Instance.AddExternSpeech(arrFound[UnityEngine.Random.Range(0, arrFound.Count)]);
			}
		}
	}
}
