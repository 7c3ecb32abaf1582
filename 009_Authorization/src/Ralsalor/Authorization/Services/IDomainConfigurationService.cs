/*
 * Exposes a DomainConfiguration and four getters returning address strings;
 * GetDomainConfigurationAsync takes a country and returns a plain Task, so callers read any loaded
 * data through the other members.
 */
using Microsoft.Extensions.Logging;
using Norbeza.Infrastructure.Authorization.Models;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace Ralsalor.Authorization.Services
{
    public interface IDomainConfigurationService
    {
        DomainConfiguration DomainConfiguration { get; }
        string GetCloudAddress();
        string GetIssuerAddress();
        string GetNorbezaWebsiteAddress();
        string GetMainApplicationAddress();
        Task GetDomainConfigurationAsync(string country);
    }
}
