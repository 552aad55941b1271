-- Schema of the Academics site (MariaDB). Loaded by the setup script into the database "academics".
CREATE TABLE IF NOT EXISTS departments (
  DepartmentId INT AUTO_INCREMENT PRIMARY KEY,
  DepartmentName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS employees (
  EmployeeId INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeCode VARCHAR(20) NOT NULL UNIQUE,
  EmployeeName VARCHAR(100) NOT NULL,
  Password VARCHAR(100) NOT NULL,
  LevelId INT NOT NULL DEFAULT 2,
  DepartmentId INT NOT NULL,
  StaffType CHAR(1) NOT NULL DEFAULT 'T'
);

CREATE TABLE IF NOT EXISTS students (
  StudentId INT AUTO_INCREMENT PRIMARY KEY,
  RollNo VARCHAR(20) NOT NULL UNIQUE,
  StudentName VARCHAR(100) NOT NULL,
  Password VARCHAR(100) NOT NULL,
  CourseId INT NULL,
  BranchId INT NULL,
  SemesterId INT NULL,
  SectionId INT NULL,
  Batch INT NULL
);

CREATE TABLE IF NOT EXISTS circulars (
  SerialNo INT AUTO_INCREMENT PRIMARY KEY,
  CDate DATE NOT NULL,
  Circular_Subject VARCHAR(200) NOT NULL,
  Circular_Description TEXT,
  CFrom VARCHAR(100) NOT NULL,
  FileExtension VARCHAR(10) NOT NULL DEFAULT '',
  DepartmentId INT NOT NULL DEFAULT 0,
  StaffCode VARCHAR(20) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS courses (
  CourseId INT AUTO_INCREMENT PRIMARY KEY,
  CourseName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS branches (
  BranchId INT AUTO_INCREMENT PRIMARY KEY,
  CourseId INT NOT NULL,
  BranchName VARCHAR(100) NOT NULL,
  DepartmentId INT NOT NULL DEFAULT 0
);

-- A semester of a course; Batch is the batch (year of joining) of the students now in it.
CREATE TABLE IF NOT EXISTS semesters (
  SemesterId INT AUTO_INCREMENT PRIMARY KEY,
  CourseId INT NOT NULL,
  SemesterName VARCHAR(50) NOT NULL,
  Batch INT NULL
);

-- How many sections (numbered 1, 2, ...) a branch of a batch has.
CREATE TABLE IF NOT EXISTS sections (
  CourseId INT NOT NULL,
  BranchId INT NOT NULL,
  Batch INT NOT NULL,
  NoOfSections INT NOT NULL DEFAULT 1,
  PRIMARY KEY (CourseId, BranchId, Batch)
);

CREATE TABLE IF NOT EXISTS projects (
  ProjectId INT AUTO_INCREMENT PRIMARY KEY,
  ProjectName VARCHAR(200) NOT NULL,
  GuideId INT NOT NULL
);

CREATE TABLE IF NOT EXISTS projectreviews (
  ReviewId INT AUTO_INCREMENT PRIMARY KEY,
  ProjectId INT NOT NULL,
  EmployeeId INT NOT NULL,
  DOR DATE NOT NULL,
  PercentageCompletion INT NOT NULL,
  Remarks TEXT
);
