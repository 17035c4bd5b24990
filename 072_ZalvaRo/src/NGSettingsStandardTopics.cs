/*
 * Keeps standard topics by id, each with a caption and an object UID, but maps only the id-to-UID
 * dictionary in the "standardtopics" domain. Captions arrive through AddStandardTopic and
 * AddStandardTopics, and UIDs arrive through the TopicUIDs setter. Both paths go through the
 * indexer, which creates any missing topic on first access.
 */
using System.Collections.Generic;

namespace ZalvaRo
{
	using Topics = Dictionary<string, NGStandardTopic>;
	using TopicUIDs = Dictionary<string, string>;

	[NGObjectMappedAttribute("NGSettingsStandardTopics")]
	public class NGSettingsStandardTopics : NGSetting
	{
		#region Private members ..................................................

		TopicUIDs topicUIDs;


		#endregion

		#region Public constants .................................................

		public const string DomainStandardTopics = "standardtopics";

		#endregion

		#region Public accessors .......................................................

		public Topics Topics { get; private set; }

		#endregion

		#region Public constructor ..................................................

		public NGSettingsStandardTopics() :
			base()
		{
			topicUIDs = new TopicUIDs();
			Topics     = new Topics();
			Id = "topics";
		}

		#endregion

		#region Mapped Properties ..................................................

		[NGObjectMappedProperty("topicuids", NGProperty.PropertyTypes.TypeUID, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary, Domain = DomainStandardTopics)]
		public TopicUIDs TopicUIDs
		{
			get
			{
				// Refreshes the dictionary from Topics before returning it by writing each topic's
				// UID under its id; for example, topic "help" with UID "x" gives topicUIDs["help"]
				// = "x". Keys are only added or overwritten, never removed.
				foreach (var kvp in Topics)
				{
					topicUIDs[kvp.Key] = kvp.Value.ObjectUID;
				}

				return topicUIDs;
			}

			set
			{
				if (value != null)
				{
					foreach (var kvp in value)
					{
						// The indexer creates a topic for an unknown id, so UIDs loaded for ids
						// that have no caption yet are still kept.
						this[kvp.Key].ObjectUID = kvp.Value;
					}
				}

				topicUIDs = value;
			}
		}

		#endregion

		#region Public methods ...........................................................

		public NGStandardTopic this[string id]
		{
			get
			{
				if (Topics.ContainsKey(id))
				{
					return Topics[id];
				}

				var value = new NGStandardTopic();
				Topics[id] = value;
				return Topics[id];
			}
		}

		public void AddStandardTopic(string id, string caption)
		{
			this[id].Caption = caption;
		}

		public void AddStandardTopics(Dictionary<string, string> standardTopics)
		{
			if ((Topics != null) && (standardTopics != null))
			{
				foreach (var kvp in standardTopics)
				{
					this[kvp.Key].Caption = kvp.Value;
				}
			}
		}

		public override NGObjectMapped Clone()
		{
			NGSettingsStandardTopics clone = new NGSettingsStandardTopics();
			CloneTo(clone);
			return clone;
		}


		#endregion

	}
}
