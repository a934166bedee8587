/*
 * Contract for registering a factory callback per type and resolving an instance of T.
 */
using System;

namespace MMO.Common.IoC
{
	public interface IContainer
	{
		void RegisterType<T>(Func<object> registerCallback);
		T Resolve<T>();
	}
}
