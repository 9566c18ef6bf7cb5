/*
 * Declares a paired Subscribe and Unsubscribe contract, neither taking arguments nor returning a
 * result.
 */
namespace Telretor.Entities {
    public interface ISubscribable 
    {   
        void Subscribe();
        void Unsubscribe();
    }
}
