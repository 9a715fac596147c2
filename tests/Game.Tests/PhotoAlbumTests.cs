using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using protocol.v2;
using Xunit;

public class PhotoAlbumTests
{
    // Deleting a photo sends the album as GameBackend.RequestChangePictures writes it; read back with
    // GetGallery, the later photos have moved up, so the add slot (key Count) stays free.
    [Fact]
    public void DeletedPhotoLeavesTheAlbumInOrderAndReadsBack()
    {
        var host = new Host(Path.Combine(Path.GetTempPath(), "services-tests", Guid.NewGuid().ToString("N")));
        var server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        GameBackend.RegisterAllMessage(NetworkLayer.Instance);
        bool connected = false;
        NetworkLayer.Instance.Connect("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port, ok => connected = ok);
        NetworkStream stream = server.AcceptTcpClient().GetStream();
        for (int i = 0; i < 100 && !connected; i++) host.Do("wait 0.05");

        DataPool.Instance.myPhotos = new SortedDictionary<int, UserPhoto>
        {
            { 0, new UserPhoto(0, PhotoState.Approval, "http://127.0.0.1/photos/a.png") },
            { 1, new UserPhoto(1, PhotoState.Reviewing, "http://127.0.0.1/photos/b.png") },
            { 2, new UserPhoto(2, PhotoState.Refused, "http://127.0.0.1/photos/c.png") },
        };
        PhotoAlbumManager.RequestDeltePhoto(DataPool.Instance.myPhotos[1]);

        byte[] head = new byte[8];
        stream.ReadExactly(head, 0, 8);
        Assert.Equal((int)CommandID.CHANGE_PICTURES_REQUET, BinaryPrimitives.ReadInt32BigEndian(head.AsSpan(4)));
        byte[] body = new byte[BinaryPrimitives.ReadInt32BigEndian(head) - 4];
        stream.ReadExactly(body, 0, body.Length);
        var album = PhotoAlbumManager.GetGallery(ProtoBuf.Serializer.Deserialize<ChangePicturesRequest>(new MemoryStream(body)).picture);
        Assert.Equal(new[] { 0, 1 }, album.Keys);
        Assert.Equal(new[] { 0, 1 }, album.Values.Select(p => p.index));
        Assert.Equal("http://127.0.0.1/photos/c.png", album[1].URL);
        Assert.Equal(PhotoState.Refused, album[1].State);
        Assert.Equal(album.Keys, DataPool.Instance.myPhotos.Keys);
        Assert.Empty(PhotoAlbumManager.GetGallery(""));
        NetworkLayer.Instance.Close();
        server.Stop();
    }
}
