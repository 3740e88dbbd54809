/*
 * Acts as a composite hash key made of one persistence mapper and an ordered member list. Two keys
 * are equal only when they share the same mapper instance and have element-wise equal members of
 * the same count.
 */
using System;
using System.Collections;

namespace Eco.Persistence.Impl
{
	public class HashKey
	{
		public ArrayList MemberList { get; private set; }

		public ClassPersistenceMapper Mapper { get; private set; }

		public override int GetHashCode()
		{
			int retValue = Mapper.GetHashCode();
			
			for (int i = 0; i < MemberList.Count; i++)
			{
				// Shifts before XOR so member order changes the hash, e.g. hashes 3 then 5 give
				// ((m<<1)^3)<<1^5.
				retValue = retValue << 1 ^ MemberList[i].GetHashCode();
			}
			return retValue;
		}

		public HashKey(ClassPersistenceMapper ObjectMapper, ArrayList MemberList)
		{
			Mapper = ObjectMapper;
			this.MemberList = MemberList;
		}

		public override bool Equals(object obj)
		{
			bool retValue = false;
			if (obj is HashKey hashKey)
			{
				retValue = (hashKey.Mapper == Mapper) && (hashKey.MemberList.Count == MemberList.Count);
				int i = 0;
				while (retValue && i < MemberList.Count)
				{
					retValue = hashKey.MemberList[i].Equals(MemberList[i]);
					i++;
				}
			}
			return retValue;
		}
	}
}
