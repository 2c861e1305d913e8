/*
 * Handles an UpdateDefaultValueByParameterUId command asynchronously.
 */
using StandardComponentEditor.Application.Domain.Parameter;

namespace StandardComponentEditor.Application;

public interface IUpdateParameterDefaultValueService
{
	Task Handle(UpdateDefaultValueByParameterUId command);
}
