/*
 * Exposes one asynchronous ResetAll operation that takes no arguments.
 */
namespace StandardComponentEditor.Application;

public interface IResetAllService
{
   Task ResetAll();
}
