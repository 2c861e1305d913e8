/*
 * Parameterless marker message exposed as one lazily created shared instance; the private
 * constructor prevents any other instances.
 */
using System;

namespace StandardComponentEditor.Application.Messages
{
    internal class ResetRepository
    {
        private static readonly Lazy<ResetRepository> _lazy = new Lazy<ResetRepository>(() => new ResetRepository());

        public static ResetRepository Instance => _lazy.Value;

        private ResetRepository()
        {
        }
    }
}
