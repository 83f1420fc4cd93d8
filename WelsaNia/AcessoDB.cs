/*
 * Keeps one SQLite connection to a database file in the user's Documents folder and offers insert,
 * update, delete and lookup calls for three tables: product registrations, products and exchanges.
 * The constructor opens the file and makes sure each table exists, so every later call shares that
 * connection. EAN lookups return one matching row or null, and list calls load whole tables into
 * memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SQLite;

namespace WelsaNia
{
    public class AcessoDB : IDisposable
    {
        private readonly SQLiteConnection conexaoSQLite;
        public AcessoDB()
        {
            var DbFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "ServiceDB4.db3");
            // The second argument makes sqlite-net store DateTime values as ticks.
            conexaoSQLite = new SQLite.SQLiteConnection(DbFile, true);
            // CreateTable only adds missing tables or columns, so running it on each construction
            // keeps existing rows.
            conexaoSQLite.CreateTable<CadastroProduto>();
            conexaoSQLite.CreateTable<Produtos>();
            conexaoSQLite.CreateTable<Trocas>();
        }

        public void InserirProduto(Produtos produtos)
        {
            conexaoSQLite.Insert(produtos);
        }
        public void AtualizaProduto(Produtos produtos)
        {
            // Update finds the row by the object's primary key and changes nothing when no row has
            // that key.
            conexaoSQLite.Update(produtos);
        }
        public void DeletaProduto(Produtos produtos)
        {
            conexaoSQLite.Delete(produtos);
        }

        public Produtos GetProdutos(string Ean)
        {
            // Returns null when no product has this EAN; if several rows share it, only one comes
            // back.
            return (conexaoSQLite.Table<Produtos>().FirstOrDefault(c => c.EAN == Ean));
        }
        public List<Produtos> GetProdutos()
        {
            return conexaoSQLite.Table<Produtos>().OrderBy(c => c.Id).ToList();
        }

        #region "CadastroProduto"
        public void InserirCadastro(CadastroProduto cadProd)
        {
            conexaoSQLite.Insert(cadProd);
        }
        public void AtualizaCadastro(CadastroProduto cadProd)
        {
            conexaoSQLite.Update(cadProd);
        }
        public void DeletaCadastro(CadastroProduto cadProd)
        {
            conexaoSQLite.Delete(cadProd);
        }
        public void DeletaCadastroAll()
        {
            conexaoSQLite.DeleteAll<CadastroProduto>();
        }
        public CadastroProduto GetCadastro(string Ean)
        {
            return (conexaoSQLite.Table<CadastroProduto>().FirstOrDefault(c => c.EAN == Ean));
        }
        public List<CadastroProduto> GetCadastro()
        {
            return conexaoSQLite.Table<CadastroProduto>().OrderBy(c => c.Id).ToList();
        }
        #endregion

        #region "Trocas"
        public void InserirTrocas(Trocas trocas)
        {
            // An exchange with no EAN is dropped silently, and the caller gets no signal that
            // nothing was stored.
            if (string.IsNullOrEmpty(trocas.EAN) || string.IsNullOrEmpty(trocas.QTD.ToString()))
            {
                return;
            }
            conexaoSQLite.Insert(trocas);
        }
        public void DeletaTrocas(Trocas trocas)
        {
            conexaoSQLite.Delete(trocas);
        }

        public void DeletaTrocasAllFilial(string filial)
        {
            // Removes only the exchanges of the given branch and leaves rows of other branches in
            // place.
            conexaoSQLite.Table<Trocas>().Delete(c => c.Filial == filial);
        }

        public Trocas GeTrocas(string Ean)
        {
            return (conexaoSQLite.Table<Trocas>().FirstOrDefault(c => c.EAN == Ean));
        }

        public List<Trocas> GetTrocas()
        {
            return conexaoSQLite.Table<Trocas>().OrderBy(c => c.Id).ToList();
        }

        public List<Trocas> GetTrocasFilial(string filial)
        {
            // Unlike GetTrocas, this list is not ordered by Id.
            return conexaoSQLite.Table<Trocas>().Where(c => c.Filial == filial).ToList();
        }
        #endregion

        public void Dispose()
        {
            conexaoSQLite.Dispose();
        }
    }
}
