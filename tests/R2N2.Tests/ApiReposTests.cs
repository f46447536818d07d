using R2N2.Library;
using R2N2.Models;
using Xunit;

namespace R2N2.Tests
{
    [Collection("Api")]
    public class ApiReposTests
    {
        readonly Api api;

        public ApiReposTests(Api api) => this.api = api;

        [Fact]
        public async Task ApiReposRegistersUsersAndRecords()
        {
            int ada = await ApiRepos.GetUserIDAsync("ada");
            Assert.NotEqual(0, ada);
            Assert.Equal(ada, await ApiRepos.GetUserIDAsync("ada"));
            Assert.NotEqual(ada, await ApiRepos.GetUserIDAsync("grace"));

            Assert.Equal(new[] { 1, 2, 3 }, (await ApiRepos.GetFactoidsAsync()).Select(f => f.Id));

            int first = await ApiRepos.SaveEventAsync(new Event { UserId = ada });
            Assert.Equal(first + 1, await ApiRepos.SaveEventAsync(new Event { UserId = ada }));
            Assert.True(await ApiRepos.SaveUserActionAsync(new UserAction { EventId = first, UserId = ada, ClickedAnswer = true }));
            Assert.True(await ApiRepos.WakeDb());
        }

        [Fact]
        public async Task ApiReposWithoutTheApi()
        {
            // Every call now fails, and each ApiRepos call must return its fallback: 0, an empty
            // list or false.
            api.Stop();
            try
            {
                Assert.Equal(0, await ApiRepos.GetUserIDAsync("ada"));
                Assert.Empty(await ApiRepos.GetFactoidsAsync());
                Assert.Equal(0, await ApiRepos.SaveEventAsync(new Event()));
                Assert.False(await ApiRepos.SaveUserActionAsync(new UserAction()));
            }
            finally
            {
                // Restarted even on failure so later Api tests still reach it.
                api.Start();
            }
        }
    }
}
