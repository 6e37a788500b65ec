using System.Threading.Tasks;

namespace Minoza.DataComponent
{
   /// <summary>
   /// Asynchronous activate and deactivate operations, with a flag reporting the current
   /// activation.
   /// </summary>
   public interface IActivatable
   {
      bool IsActivated { get; }
      Task Activate ();
      Task Deactivate ();
   }
}
