/*
 * Checks how service references report registration and readiness. An async service exists but is
 * not ready until it reports itself, a plain service is ready as soon as it is registered, and a
 * destroyed MonoBehaviour no longer counts as registered. Callbacks are set up before registration
 * so each test sees them fire at the moment the state changes.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Services;
using UnityEngine;
using Xunit;

public class ServiceLocatorTests
{
    [ServiceInterface]
    public class LoadingService : IAsyncService
    {
        public bool IsServiceReady { get; set; }
    }

    public class PlainService { }

    public class BehaviourService : MonoBehaviour { }

    [Fact]
    public void AsyncServiceIsReadyOnlyAfterReport()
    {
        var service = new LoadingService();
        var reference = default(ServiceReference<LoadingService>);
        var volatileReference = default(VolatileServiceReference<LoadingService>);
        LoadingService registered = null, ready = null;

        // This callback waits for the ready state, so registering the service alone must not fire
        // it.
        reference.WaitForInstance(instance => ready = instance);
        ServiceUtility.RegisterServices(service);
        // Asked after registration with the Registered state, so the callback fires at once with
        // the instance that is already registered.
        volatileReference.WaitForInstance(instance => registered = instance, ServiceInstanceState.Registered);
        Assert.Same(service, registered);
        Assert.True(reference.Exists);
        Assert.False(reference.IsReady);
        Assert.Null(ready);

        service.IsServiceReady = true;
        // The waiting reference receives the instance only here, after the flag is set and the
        // instance is reported.
        ServiceLocator.Instance.ReportInstanceReady(service);
        Assert.Same(service, ready);
        Assert.True(volatileReference.IsReady);

        ServiceUtility.UnregisterServices(service);
        Assert.False(reference.Exists);
        Assert.Null(reference.Reference);
    }

    [Fact]
    public void DefaultReferenceResolvesOncePlainServiceIsRegistered()
    {
        // A default struct value works with no setup before WaitForInstance is called.
        ServiceReference<PlainService> reference = default;
        PlainService ready = null;
        reference.WaitForInstance(instance => ready = instance);
        Assert.Null(reference.Reference);

        var service = new PlainService();
        // A service that is not an IAsyncService is ready as soon as it is registered, so the
        // pending callback fires here.
        ServiceLocator.Instance.RegisterInstance(service);
        Assert.Same(service, ready);
        Assert.Same(service, reference.Reference);
        Assert.True(reference.IsReady);

        ServiceLocator.Instance.Remove<PlainService>();
        Assert.False(reference.Exists);
    }

    [Fact]
    public void DestroyedBehaviourCountsAsRemoved()
    {
        TestGame.Load();
        var service = new GameObject("service").AddComponent<BehaviourService>();
        ServiceLocator.Instance.RegisterInstance(typeof(BehaviourService), service);
        Assert.True(ServiceLocator.Instance.HasService<BehaviourService>());

        // DestroyImmediate removes the object in this frame, and HasService then reports false
        // with no unregister call.
        UnityEngine.Object.DestroyImmediate(service.gameObject);
        Assert.False(ServiceLocator.Instance.HasService<BehaviourService>());
    }
}
