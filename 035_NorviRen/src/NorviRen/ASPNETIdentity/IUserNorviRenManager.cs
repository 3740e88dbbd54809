/*
 * Creates, finds and deletes IUserNorviRen users; each call takes the Eco service provider it
 * works in.
 */
using Eco.ObjectRepresentation;
using Microsoft.AspNetCore.Identity;

namespace NorviRen.ASPNETIdentity
{
	public interface IUserNorviRenManager
	{
		IUserNorviRen CreateNew(IEcoServiceProvider sp);

		IUserNorviRen FindById(IEcoServiceProvider sp, string id);
		IUserNorviRen FindByName(IEcoServiceProvider sp, string name);
		IUserNorviRen FindLogin(IEcoServiceProvider sp, UserLoginInfo login);
		void Delete(IEcoServiceProvider sp, IUserNorviRen user);
	}
}
