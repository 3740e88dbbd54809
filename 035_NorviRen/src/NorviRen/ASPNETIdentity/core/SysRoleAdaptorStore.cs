using System;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Configuration;

namespace NorviRen.ASPNETIdentity.core
{
	/// <summary>
	/// Role store over the empty SysRoleAdaptor type; every role operation throws
	/// NotImplementedException.
	/// </summary>
	public class SysRoleAdaptorStore : IRoleStore<SysRoleAdaptor>, IDisposable
	{
		/// <summary>
		/// The configuration is accepted but not kept.
		/// </summary>
		public SysRoleAdaptorStore(IConfiguration configuration)
		{
		}


		//
		// Summary:
		//     Creates a new role in a store as an asynchronous operation.
		//
		// Parameters:
		//   role:
		//     The role to create in the store.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     A System.Threading.Tasks.Task<TResult> that represents the asynchronous operation,
		//     containing the System.Threading.Tasks.Task<TResult>.Result of the operation.
		public Task<IdentityResult> CreateAsync(SysRoleAdaptor role, CancellationToken cancellationToken)
		{
			// Throws on every call, so role creation cannot be used with this store.
			throw new NotImplementedException();
		}

		//
		// Summary:
		//     Deletes a role from the store as an asynchronous operation.
		//
		// Parameters:
		//   role:
		//     The role to delete from the store.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     A System.Threading.Tasks.Task<TResult> that represents the asynchronous operation,
		//     containing the System.Threading.Tasks.Task<TResult>.Result of the operation.
		public Task<IdentityResult> DeleteAsync(SysRoleAdaptor role, CancellationToken cancellationToken)
		{
			// Throws on every call.
			throw new NotImplementedException();
		}

		/// <summary>
		/// Holds nothing, so disposal has no work.
		/// </summary>
		public void Dispose()
		{
		}

		//
		// Summary:
		//     Finds the role who has the specified ID as an asynchronous operation.
		//
		// Parameters:
		//   roleId:
		//     The role ID to look for.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     A System.Threading.Tasks.Task<TResult> that result of the look up.
		public Task<SysRoleAdaptor> FindByIdAsync(string roleId, CancellationToken cancellationToken)
		{
			// Throws on every call, so role lookups by id always fail.
			throw new NotImplementedException();
		}

		//
		// Summary:
		//     Finds the role who has the specified normalized name as an asynchronous operation.
		//
		// Parameters:
		//   normalizedRoleName:
		//     The normalized role name to look for.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     A System.Threading.Tasks.Task<TResult> that result of the look up.
		public Task<SysRoleAdaptor> FindByNameAsync(string normalizedRoleName, CancellationToken cancellationToken)
		{
			// Throws on every call, so role lookups by name always fail.
			throw new NotImplementedException();
		}

		//
		// Summary:
		//     Get a role's normalized name as an asynchronous operation.
		//
		// Parameters:
		//   role:
		//     The role whose normalized name should be retrieved.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     A System.Threading.Tasks.Task<TResult> that contains the name of the role.
		public Task<string> GetNormalizedRoleNameAsync(SysRoleAdaptor role, CancellationToken cancellationToken)
		{
			// Throws on every call.
			throw new NotImplementedException();
		}

		//
		// Summary:
		//     Gets the ID for a role from the store as an asynchronous operation.
		//
		// Parameters:
		//   role:
		//     The role whose ID should be returned.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     A System.Threading.Tasks.Task<TResult> that contains the ID of the role.
		public Task<string> GetRoleIdAsync(SysRoleAdaptor role, CancellationToken cancellationToken)
		{
			// Throws on every call.
			throw new NotImplementedException();
		}

		//
		// Summary:
		//     Gets the name of a role from the store as an asynchronous operation.
		//
		// Parameters:
		//   role:
		//     The role whose name should be returned.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     A System.Threading.Tasks.Task<TResult> that contains the name of the role.
		public Task<string> GetRoleNameAsync(SysRoleAdaptor role, CancellationToken cancellationToken)
		{
			// Throws on every call.
			throw new NotImplementedException();
		}

		//
		// Summary:
		//     Sets a role's normalized name as an asynchronous operation.
		//
		// Parameters:
		//   role:
		//     The role whose normalized name should be set.
		//
		//   normalizedName:
		//     The normalized name to set.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     The System.Threading.Tasks.Task that represents the asynchronous operation.
		public Task SetNormalizedRoleNameAsync(SysRoleAdaptor role, string normalizedName, CancellationToken cancellationToken)
		{
			// Throws on every call.
			throw new NotImplementedException();
		}

		//
		// Summary:
		//     Sets the name of a role in the store as an asynchronous operation.
		//
		// Parameters:
		//   role:
		//     The role whose name should be set.
		//
		//   roleName:
		//     The name of the role.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     The System.Threading.Tasks.Task that represents the asynchronous operation.
		public Task SetRoleNameAsync(SysRoleAdaptor role, string roleName, CancellationToken cancellationToken)
		{
			// Throws on every call.
			throw new NotImplementedException();
		}

		//
		// Summary:
		//     Updates a role in a store as an asynchronous operation.
		//
		// Parameters:
		//   role:
		//     The role to update in the store.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     A System.Threading.Tasks.Task<TResult> that represents the asynchronous operation,
		//     containing the System.Threading.Tasks.Task<TResult>.Result of the operation.
		public Task<IdentityResult> UpdateAsync(SysRoleAdaptor role, CancellationToken cancellationToken)
		{
			// Throws on every call, so role changes can never be saved.
			throw new NotImplementedException();
		}
	}
}
