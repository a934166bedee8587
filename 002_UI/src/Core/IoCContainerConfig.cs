/*
 * On Awake, registers a factory in the shared container so that ILocalStorage resolves to a new
 * LocalStorageImpl.
 */
using UnityEngine;
using MMO.Common.IoC;


namespace Core
{
    public class IoCContainerConfig : MonoBehaviour
    {
        void Awake()
        {
            MMO.Client.Unity.IoC.Container.Instance
                .RegisterType<MMO.Client.Unity.ILocalStorage>(() =>
                    new Managers.LocalStorageImpl());
        }
    }
}
