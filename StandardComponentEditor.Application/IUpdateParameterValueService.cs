/*
 * Handles an UpdateValueByParameterUId message asynchronously.
 */
using StandardComponentEditor.Application.Domain.Parameter;

namespace StandardComponentEditor.Application;

public interface IUpdateParameterValueService
{
   Task Handle(UpdateValueByParameterUId message);
}
