/*
 * A producer whose drop is never reported as full, so only its job queue decides whether it is
 * idle.
 */
using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.Events;
using System;
using JetBrains.Annotations;

namespace Mimenia.SDK.Entities
{
	public class EntityBusiness : EntityProducer
	{
		public override bool IsIdle()
		{
			// Idle when nothing is queued or fewer jobs are queued than there are queue slots.
			return !jobs.GotJob() || jobs.GetJobs().Count < jobs.GetQueueSlots();
		}

		public override bool DropIsFull()
		{
			return false;
		}
	}
}
