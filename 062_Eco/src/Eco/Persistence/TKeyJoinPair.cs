/*
 * Builds SQL join conditions between two aliases that share a key. FindJoinKey picks one key pair
 * present in both aliases, and GenerateJoinConditions turns that pair into column-equality strings
 * quoted through the database config. Postfixes set in between change the alias names used in
 * those strings.
 */
using System;
using Eco.Persistence.Configuration;
using Eco.Persistence.ORMapping;
using Eco.Handles;
using Eco.Persistence;
using System.Collections.Generic;
using System.Globalization;
using System.Collections;

namespace Eco.Persistence
{
	public class TKeyJoinPair
	{
		public Eco.Persistence.ORMapping.KeyImplementation Key1 { get; private set; }
		public Eco.Persistence.ORMapping.KeyImplementation Key2 { get; private set; }

		public bool IncludeTimeStampInJoin { get; set; }

		/// <summary>
		/// Appended to the alias name, so alias Person with postfix _2 joins as Person_2; empty
		/// unless set.
		/// </summary>
		public string Alias1PostFix { get; set; }

		public string Alias2PostFix { get; set; }



		public string Alias1EffectiveName { get { return Key1.Alias.Name + Alias1PostFix; } }
		public string Alias2EffectiveName { get { return Key2.Alias.Name + Alias2PostFix; } }

		public TKeyJoinPair(Eco.Persistence.ORMapping.KeyImplementation key1, Eco.Persistence.ORMapping.KeyImplementation key2)
		{
			Key1 = key1;
			Key2 = key2;
			// On by default, so aliases that both have a start time column are also joined on it.
			IncludeTimeStampInJoin = true;
			Alias1PostFix = String.Empty;
			Alias2PostFix = String.Empty;
		}

		/// <summary>
		/// Pairs columns by position and reads Key2 at Key1's indexes, so Key2 needs at least as
		/// many key columns. New conditions are appended to list, and its existing entries are
		/// kept.
		/// </summary>
		public void GenerateJoinConditions(IList<string> list, Eco.Persistence.Configuration.SqlDatabaseConfig config)
		{
			for (int I = 0; I < Key1.KeyColumns.Count; I++)
			{
				list.Add(String.Format(CultureInfo.InvariantCulture, "{0}.{1} = {2}.{3}", config.QuoteName(Alias1EffectiveName), config.QuoteName(Key1.KeyColumns[I].Column.SqlName), config.QuoteName(Alias2EffectiveName), config.QuoteName(Key2.KeyColumns[I].Column.SqlName)));
			}
			if (IncludeTimeStampInJoin && Key1.Alias.StartTimeColumn != null && Key2.Alias.StartTimeColumn != null)
			{
				list.Add(String.Format(CultureInfo.InvariantCulture, "{0}.{1} = {2}.{3}", config.QuoteName(Alias1EffectiveName), config.QuoteName(Key1.Alias.StartTimeColumn.Column.SqlName), config.QuoteName(Alias2EffectiveName), config.QuoteName(Key2.Alias.StartTimeColumn.Column.SqlName)));
			}
		}

		public static TKeyJoinPair FindJoinKey(AliasDefinition Alias1, AliasDefinition Alias2)
		{
			TKeyJoinPair keypair = null;

			foreach (KeyImplementation key1impl in Alias1.Keys)
			{
				KeyImplementation key2impl = Alias2.Keys[key1impl.Key.Name];
				if (key2impl != null)
				{
					// Keeps the first shared key, then replaces it with an Id key, or with one
					// whose Key2 column counts are all no greater. Once an Id key is held, it
					// stays. Returns null when no key name matches.
					if (keypair == null || !keypair.Key1.Key.IsId && key1impl.Key.IsId
					|| !keypair.Key1.Key.IsId && key2impl.DiscriminatorColumns.Count <= keypair.Key2.DiscriminatorColumns.Count && key2impl.KeyColumns.Count <= keypair.Key2.KeyColumns.Count && key2impl.ConstantColumns.Count <= keypair.Key2.ConstantColumns.Count)
					{
						keypair = new TKeyJoinPair(key1impl, key2impl);
					}
				}
			}
			return keypair;
		}


	}
}
