using System;
using System.Collections.Generic;
using System.Linq;
using Seldevel.Persistence;

namespace Sessions
{
	/// <summary>
	/// The squads of the store, their sessions and their summaries. The index tables that would
	/// keep them across runs have hidden names, so they are held for the life of the store. A
	/// squad, summary or session saved with DbID 0 gets the next free id.
	/// </summary>
	public class ExpirySweeper : SessionCleaner
	{
		/// <summary>
		/// One lock guards all four lists. Monitor locks are reentrant, so DeleteSquad can call
		/// DeleteSummary while holding it.
		/// </summary>
		private readonly object sync = new object();
		private readonly List<ISquad> squads = new List<ISquad>();
		private readonly List<ISquadSession> sessions = new List<ISquadSession>();
		private readonly List<ISquadSummary> summaries = new List<ISquadSummary>();
		private readonly List<ISquadSummaryEntry> entries = new List<ISquadSummaryEntry>();

		public ExpirySweeper(Item index, Action<Exception> errorHandler)
		{
		}

		public ISquad[] GetSquads()
		{
			lock (sync)
				return squads.ToArray();
		}

		/// <summary>
		/// Deletes the squad with its sessions and summaries.
		/// </summary>
		public void DeleteSquad(int squadId)
		{
			lock (sync)
			{
				squads.RemoveAll(squad => squad.DbID == squadId);
				sessions.RemoveAll(session => session.SquadDbID == squadId);
				// ToList copies the matches first, because DeleteSummary removes from summaries
				// and would break an enumeration still running over it.
				foreach (ISquadSummary summary in summaries.Where(summary => summary.SquadDbID == squadId).ToList())
					DeleteSummary(summary.DbID);
			}
		}

		public void SaveSquad(ISquad squad)
		{
			lock (sync)
			{
				if (squad.DbID == 0)
					squad.DbID = squads.Select(s => s.DbID).DefaultIfEmpty().Max() + 1;
				// Saving an existing id replaces the old object and moves it to the end, so the
				// list keeps save order.
				squads.RemoveAll(s => s.DbID == squad.DbID);
				squads.Add(squad);
			}
		}

		public ISquad FindSquad(string name)
		{
			lock (sync)
				return squads.FirstOrDefault(squad => squad.Description == name);
		}

		public ISquadSession[] GetSquadSessions(int squadId)
		{
			lock (sync)
				return sessions.Where(session => session.SquadDbID == squadId).ToArray();
		}

		public void SaveSquadSession(ISquadSession session)
		{
			lock (sync)
			{
				if (session.DbID == 0)
					session.DbID = sessions.Select(s => s.DbID).DefaultIfEmpty().Max() + 1;
				sessions.RemoveAll(s => s.DbID == session.DbID);
				sessions.Add(session);
			}
		}

		public void DeleteSquadSessions(int squadId)
		{
			lock (sync)
				sessions.RemoveAll(session => session.SquadDbID == squadId);
		}

		public void RemoveSessionFromSquad(string sessionName, int squadId)
		{
			lock (sync)
				sessions.RemoveAll(session => session.SquadDbID == squadId && session.SessionID == sessionName);
		}

		public void SaveSummary(ISquadSummary summary)
		{
			lock (sync)
			{
				if (summary.DbID == 0)
					summary.DbID = summaries.Select(s => s.DbID).DefaultIfEmpty().Max() + 1;
				summaries.RemoveAll(s => s.DbID == summary.DbID);
				summaries.Add(summary);
			}
		}

		public void SaveSummaryEntry(ISquadSummaryEntry entry)
		{
			lock (sync)
			{
				// There is one entry per summary and session, and a later save replaces the
				// earlier one.
				entries.RemoveAll(e => e.SummaryDbID == entry.SummaryDbID && e.SessionID == entry.SessionID);
				entries.Add(entry);
			}
		}

		public void DeleteSummary(int summaryId)
		{
			lock (sync)
			{
				summaries.RemoveAll(summary => summary.DbID == summaryId);
				DeleteSummaryEntries(summaryId);
			}
		}

		public void DeleteSummaryEntries(int summaryId)
		{
			lock (sync)
				entries.RemoveAll(entry => entry.SummaryDbID == summaryId);
		}

		public void UpdateSummaryEntry(int summaryId, string sessionName, int value)
		{
			lock (sync)
			{
				// Matching entries are changed in place. With no match, nothing is added.
				foreach (ISquadSummaryEntry entry in entries.Where(entry => entry.SummaryDbID == summaryId && entry.SessionID == sessionName))
					entry.Value = value;
			}
		}

		public ISquadSummary[] GetSummaries(int squadId)
		{
			lock (sync)
				return summaries.Where(summary => summary.SquadDbID == squadId).ToArray();
		}

		/// <summary>
		/// Takes the session out of every squad and summary.
		/// </summary>
		public void RemoveSession(string sessionName)
		{
			lock (sync)
			{
				sessions.RemoveAll(session => session.SessionID == sessionName);
				entries.RemoveAll(entry => entry.SessionID == sessionName);
			}
		}
	}
}
