using System;
using LORRINOR.DataAccess;
using Xunit;

public class CanteenDataTests
{
    [Fact]
    public void LoginLookup()
    {
        Assert.Equal("张三", Users.GetUserByCode("1001").username);
        Assert.Null(Users.GetUserByCode("nobody"));
    }
}
