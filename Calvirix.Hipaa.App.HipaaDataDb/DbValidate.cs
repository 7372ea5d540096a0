/*
 * Checks parsed person, provider and address data before insert. It normalizes ZIP codes by
 * writing the cleaned value back into the address it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using Calvirix.Hipaa.Data;

namespace Calvirix.Hipaa.App.HipaaDataDb
{
	internal static class DbValidate
	{
		internal static void USPerson(USPerson person)
		{
			if (person.SSN != null && person.SSN.Length != 9)
				throw new Exception("Invalid SSN:" + person.SSN);

			USAddress(person.Address);
		}

		internal static void USProvider(USProvider provider)
		{
			USAddress(provider.Address);
		}

		internal static void USAddress(USAddress address)
		{
			if (address == null)
				return;
			if (address.State != null && address.State.Length > 2)
				throw new Exception("Invalid state:" + address.State);

			address.Zip = cleanZip(address.Zip);
		}

		// clean up zip to the formart '123456789'
		private static string cleanZip(string zip)
		{
			if (zip == null)
				return null;

			// Values shorter than six characters are only trimmed, with no length check: " 1234"
			// returns "1234".
			if (zip.Length < 6)
				return zip.Trim();

			// zip code format '23456-0001'
			string zip5 = zip.Trim();
			while (true)
			{
				int p = zip5.IndexOf('-');
				if (p < 0)
					break;
				zip5 = zip5.Remove(p, 1);
			}

			// By this point every hyphen is gone. "12345-6789" gives nine digits and passes, while
			// "12345-67890" gives ten and throws.
			if (zip5.Length > 9)
				throw new Exception("Invalid zip:" + zip);
			return zip5;
		}
	}
}
