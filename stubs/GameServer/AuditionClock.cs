// Stands in for the game's server: its weekly audition calendar (round number, phase, dress code) read off the server clock.
using System;

namespace GameServer
{
	public class AuditionClock
	{
		// AuditionMain.ServerState 와 같은 값
		public const int Joinning = 0, Running = 1, Caculating = 2, Complete = 3;

		readonly AuditionData m_Data;

		public AuditionClock(AuditionData data)
		{
			m_Data = data;
		}

		// 주 번호: weekStartUtc 부터 지난 주의 수
		public int RoundAt(DateTime utc)
		{
			return (int)Math.Floor((utc - m_Data.weekStartUtc).TotalDays / 7.0);
		}

		public DateTime RoundStart(int nRound)
		{
			return m_Data.weekStartUtc.AddDays(7.0 * nRound);
		}

		public int DressCode(int nRound)
		{
			int nCount = m_Data.dressCodes.Count;
			return m_Data.dressCodes[((nRound % nCount) + nCount) % nCount];
		}

		public int StateAt(DateTime utc)
		{
			double fHours = (utc - RoundStart(RoundAt(utc))).TotalHours;
			foreach (PhaseData phase in m_Data.phases)
			{
				if (fHours < phase.hours)
					return phase.state;
				fHours -= phase.hours;
			}
			return m_Data.phases[m_Data.phases.Count - 1].state;
		}

		// 그 주에서 state 단계가 시작/끝나는 시각 (단계가 없으면 null)
		public DateTime? PhaseStart(int nRound, int nState)
		{
			DateTime t = RoundStart(nRound);
			foreach (PhaseData phase in m_Data.phases)
			{
				if (phase.state == nState)
					return t;
				t = t.AddHours(phase.hours);
			}
			return null;
		}

		public DateTime? PhaseEnd(int nRound, int nState)
		{
			DateTime t = RoundStart(nRound);
			DateTime? end = null;
			foreach (PhaseData phase in m_Data.phases)
			{
				t = t.AddHours(phase.hours);
				if (phase.state == nState)
					end = t;
			}
			return end;
		}

		// 다음 투표(Running) 시작까지 남은 초
		public double SecondsToNextRunning(DateTime utc)
		{
			int nRound = RoundAt(utc);
			for (int i = 0; i < 2; i++)
			{
				DateTime? start = PhaseStart(nRound + i, Running);
				if (start.HasValue && start.Value > utc)
					return (start.Value - utc).TotalSeconds;
			}
			return 0;
		}

		// 이번 오디션 마감(Running 종료)까지 남은 초, 지났으면 0
		public double SecondsToClose(DateTime utc)
		{
			DateTime? end = PhaseEnd(RoundAt(utc), Running);
			return (end.HasValue && end.Value > utc) ? (end.Value - utc).TotalSeconds : 0;
		}
	}
}
